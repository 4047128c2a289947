/// <summary>
/// WebService URLs
/// </summary>
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// The UK value ends with a slash and the IE value does not, so callers must handle both when
    /// joining paths.
    /// </summary>
    public struct WebServiceURLs
    {
        public const string UK = "http://service.uk.example/";
        public const string IE = "http://service.ie.example";
    }
}
