using System.Globalization;

namespace ZalmeRex.Model.Common
{
    /// <summary>
    /// Contains Global prameters and objects, that can be customized as per the environment. 
    /// Once we change values here, it will automatically update the class instances.
    /// eg: RegionDetail
    /// </summary>
    public static class GlobalSettings
    {
        /// <summary>
        /// Language Settings parameters.
        /// </summary>
        public static string PageCulture { get; set; }

        public static string PageUICulture { get; set; }

        /// <summary>
        /// Instance of culture details
        /// </summary>
        public static RegionInfo RegionDetail { get; set; }

        /// <summary>
        /// DB connection string
        /// </summary>
        public static string ConnectionString { get; set; }
    }
}
