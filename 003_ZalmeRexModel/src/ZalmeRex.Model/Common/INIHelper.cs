namespace ZalmeRex.Model.Common
{
    public class INIHelper
    {
        /// <summary>
        /// URI Scheme to be used to create public url in io files.
        /// Like https or http.
        /// </summary>
        public static string UriScheme { get; set; }

        /// <summary>
        /// Root path for public pages (publically accessed pages.)
        /// </summary>
        public static string ApplicationHostName { get; set; }

        /// <summary>
        /// Physical path to the application.
        /// </summary>
        public static string PhysicalApplicationPath { get; set; }

        /// <summary>
        /// Public (http) url to access admin area.
        /// </summary>
        public static string AdminApplicationHostName { get; set; }

        /// <summary>
        /// Physical path to admin area.
        /// </summary>
        public static string AdminApplicationPhysicalPath { get; set; }
    }

    public class INIHelperKeys
    {
        public const string URIScheme = "URI";
        public const string ApplicationHostName = "HostName";
        public const string PhysicalApplicationPath = "PhysicalApplicationPath";
        public const string AdminApplicationHostName = "AdminApplicationHostName";
        public const string AdminApplicationPhysicalPath = "AdminApplicationPhysicalPath";
    }

}
