// Stand-in for GiphyDotNet's search parameters: the query and the page (Limit, Offset) the app asks for.
namespace GiphyDotNet.Model.Parameters
{
    public class SearchParameter
    {
        public string Query { get; set; }

        public int Limit { get; set; } = 25;

        public int Offset { get; set; }
    }
}
