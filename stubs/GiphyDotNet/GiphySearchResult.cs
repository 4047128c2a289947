// Stand-in for GiphyDotNet's search result: the page of GIFs found.
using GiphyDotNet.Model.GiphyImage;

namespace GiphyDotNet.Model.Results
{
    /// <summary>
    /// Only Data here; GiphyDotNet's result also has Pagination and Meta.
    /// </summary>
    public class GiphySearchResult
    {
        public Data[] Data { get; set; }
    }
}
