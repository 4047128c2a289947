namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPS charge description code
    /// </summary>
    public struct UPSChargeDescriptionCode
    {
        public const string AHC = "AHC"; //Additional Handling
        public const string LPS = "LPS"; //Lead Shipment
        public const string RES = "RES"; //Residential Fee
        public const string FSC = "FSC"; //Fuel Surcharge (Also in Classification)
        public const string ESD = "ESD"; //Emergency Situation Decline
        public const string LDS = "LDS"; //Large Declined Size
        public const string HIS = "HIS"; //High Insurance Surcharge
        public const string EVO = "EVO"; //Evening Delivery Charge
        public const string BPI = "BPI"; //But Poss. Retro Interline Claim
        public const string EPI = "EPI"; //Est. Poss. Late Interline Claim
        public const string EVS = "EVS";
        /// <summary>
        /// The value contains a slash, so the member name cannot match it.
        /// </summary>
        public const string FD = "F/D"; //Fuel Surcharge / Delivery
        /// <summary>
        /// SAT and SAH are separate codes for Saturday delivery; matching one misses the other.
        /// </summary>
        public const string SAT = "SAT"; //Saturday Delivery
        public const string OVR = "OVR"; //Overweight
        public const string WRC = "WRC"; //Waiting / Standing Time
        public const string ADC = "ADC"; //Daily Rate Charge 
        public const string RTN = "RTN"; //24/72hr Tracking Charge
        public const string RTS = "RTS";
        public const string RADJ = "RADJ";  //Return Adjustment Fee
        public const string CLB = "CLB"; //Christmas Lane Base
        public const string OML = "OML"; //Oversize Maximum Limit
        public const string CNS = "CNS"; //Canceled Shipment
        public const string CBF = "CBF"; //Collection Before Fee
        public const string ALP = "ALP"; //Additional Package
        public const string ERL = "ERL"; //Export Licence Required
        public const string RSO = "RSO"; //3 Day Select
        /// <summary>
        /// Compare whole values, since "RS" is a prefix of both "RS1" and "RSO".
        /// </summary>
        public const string RS = "RS"; //Address Correction Fee
        public const string RS1 = "RS1"; //Uplift Fee
        public const string OFW = "OFW"; //Ovweight Fees
        public const string OSW = "OSW"; //Ovesize Fees
        public const string FAS = "FAS"; //Proactive Fees
        public const string SAH = "SAH"; //Saturday Delivery
        public const string SLP = "SLP"; //Stopped In Transit Fee

        /// <summary>
        /// These numeric codes are unpadded. Service "07" in UPSServiceTypes appears here as "7",
        /// so a direct string comparison of "07" and "7" fails. The member suffix _020 is padded,
        /// but the value is "20".
        /// </summary>
        public const string Dom_Express_FRT = "1";
        public const string WW_Express_FRT = "7";
        public const string TB_Express_FRT = "802";
        public const string WW_Express_FRT_020 = "20";
        public const string WW_Express_FRT_066 = "66";
        public const string Express_Early_AM = "14";
        public const string Dom_Standard_FRT = "3";
        public const string Standard_FRT = "11";
        public const string WW_Standard_FRT_067 = "67";
        public const string WW_Expedited_FRT = "8";
        public const string Dom_Express_Plus_FRT = "13";
        public const string WW_Express_Plus_FRT_806 = "806";
        public const string TB_Express_Plus = "803";
        /// <summary>
        /// The same text as UPSServiceTypes.Saver, "65".
        /// </summary>
        public const string Dom_Express_Saver_FRT = "65";
        public const string WW_Express_Saver_FRT_069 = "69";
        public const string WW_Express_Saver_FRT_096 = "96";
        public const string TB_Express_Saver_FRT_807 = "807";
    }
}
