/*
 * File extensions, each with its leading dot, for tracking image formats, plus a No POD marker
 * that is not an extension.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Tracking ImageType
    /// </summary>
    public struct TrackingImageType
    {
        public const string GIF = ".gif";
        public const string PDF = ".pdf";
        public const string JPG = ".jpg";
        public const string TXT = ".txt";
        public const string PNG = ".png";
        public const string NOPOD = "No POD";
    }
}
