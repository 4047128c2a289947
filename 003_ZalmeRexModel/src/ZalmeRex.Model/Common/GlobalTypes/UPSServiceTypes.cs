/*
 * Service codes come in two shapes: numeric strings such as "07" and "65", and UPS-prefixed codes
 * from UPS100 to UPS107 for regional and multiple-package variants. Keys are text, so "07" and "7"
 * differ. UPSServiceTypesName gives display labels under matching member names.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS Service Types
    /// </summary>
    public struct UPSServiceTypes
    {
        public const string Express = "07";
        public const string Standard = "11";
        public const string Express_Plus = "54";
        public const string Expedited = "08";
        public const string Saver = "65";
        public const string Standard_Multiple = "99";
        /// <summary>
        /// The UPS-prefixed codes are not numeric, so these values must stay strings wherever
        /// service codes are held.
        /// </summary>
        public const string Standard_TB = "UPS104";
        public const string Standard_Multiple_Mexico = "UPS105";
        public const string Standard_Multiple_Canada = "UPS106";
        public const string Standard_Multiple_TB = "UPS107";
        public const string Standard_Box_Domestic = "97";
        public const string Standard_Box_TB = "98";
        public const string Standard_Mexico = "UPS100";
        public const string Standard_Canada = "UPS101";
        public const string Express_International = "94";
        public const string Express_Saver_International = "95";
        public const string UPS_3_Day_Select = "12";
        public const string UPS_Worldwide_Express_Freight = "96";
        public const string UPS_Worldwide_Express_Freight_Canada = "UPS102";
        public const string UPS_Worldwide_Express_Freight_Mexico = "UPS103";
    }
}
