using System.ComponentModel;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS charge classification code
    /// </summary>
    public struct UPSChargeClassificationCode
    {
        /// <summary>
        /// FSC has the same text as the description code FSC. Test which field a code came from,
        /// not only its value. Codes are upper-case and compared as text.
        /// </summary>
        public const string FRT = "FRT"; //Freight Charges
        public const string GOV = "GOV"; //Government Imposed
        public const string BRK = "BRK"; //Brokerage
        public const string ACC = "ACC"; //Accessorial
        public const string FSC = "FSC"; //Fuel Surcharge (Also in Description too)
        public const string TAX = "TAX"; //3rd Party Taxes
        public const string EXM = "EXM";
        public const string MSC = "MSC";
        public const string INF = "INF"; //Information
    }
}
