// Stand-in for GiphyDotNet's GIF model: one GIF (Data) and the address of its original image (Images.Original.Url).
namespace GiphyDotNet.Model.GiphyImage
{
    /// <summary>
    /// Only Images here; GiphyDotNet's Data also carries the GIF's id, title and other fields.
    /// </summary>
    public class Data
    {
        public Images Images { get; set; }
    }

    public class Images
    {
        public Original Original { get; set; }
    }

    public class Original
    {
        public string Url { get; set; }
    }
}
