/*
 * UPSG charge codes: plain numbers for base charges and OC-prefixed codes for other charges. Six
 * OC codes carry no known meaning and are kept by number, while OC33 and OC84 are named as fuel
 * surcharge and security fee.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UPSG Charge Codes
    /// </summary>
    public struct UPSGChargeCode
    {
        public const string Airfreight = "2";
        public const string PickupCharge = "15";
        public const string TransportationSvcCharge = "18";
        public const string UnknownOCCharge16 = "OC16";
        public const string UnknownOCCharge23 = "OC23";
        public const string UnknownOCCharge55 = "OC55";
        public const string UnknownOCCharge80 = "OC80";
        public const string UnknownOCCharge82 = "OC82";
        public const string UnknownOCCharge90 = "OC90";
        public const string FuelSurcharge = "OC33";
        public const string SecurityFee = "OC84";
    }
}
