/*
 * Display labels keyed by the same member names as UPSServiceTypes. They cover fifteen of its
 * twenty members, and a label may differ from its member name: Expedited reads as Worldwide
 * Expedited and Saver as Express Saver.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS Service Types Name
    /// </summary>
    public struct UPSServiceTypesName
    {
        public const string Standard = "Standard";
        public const string Express_Plus = "Express Plus";
        public const string Expedited = "Worldwide Expedited";
        public const string Saver = "Express Saver";
        public const string Express = "Express";
        public const string Standard_Multiple = "Standard Multiple";
        public const string Standard_TB = "Standard TB";
        public const string Standard_Box_Domestic = "Standard Box Domestic";
        public const string Standard_Box_TB = "Standard Box TB";
        public const string Express_International = "Express International";
        public const string Express_Saver_International = "Express Saver International";
        public const string UPS_Worldwide_Express_Freight = "Worldwide Express Freight";
        public const string UPS_Worldwide_Express_Freight_Canada = "Freight Canada";
        public const string UPS_Worldwide_Express_Freight_Mexico = "Freight Mexico";
        public const string UPS_3_Day_Select = "3 Day Select";
    }
}
