/*
 * Holds the fixed key strings used for bundle and intent extras.
 */
namespace ZalmeRex.Droid.Source.Utilities
{
    public class ConstantsDroid
    {
        public const string INITIAL_LOAD_FRAGMENT_BUNDLE_EXTRA_KEY = "initial_load_fragment_bundle_extra";
        public const string FILE_URL_BUNDLE_EXTRA_KEY = "file_url";
    }
}
