/*
 * Batch shipment fields numbered 1 to 24 with gaps, so casting an unused number yields an
 * undefined value.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum WOBatchShipmentField
    {
        Recipient_Company = 1,
        Recipient_Name = 2,
        Recipient_Address1 = 3,
        Recipient_Address2 = 4,
        Recipient_Address3 = 5,
        Recipient_CountryCode =6,
        Recipient_State = 7,
        Recipient_City = 8,
        Recipient_PostalCode =9,
        Recipient_Phone = 10,
        Recipient_PhoneDialCode = 11,
        Recipient_Email = 12,
        Description = 13,
        WeightUnit = 14,
        /// <summary>
        /// Weights is 16 because 15 has no member; 19 is likewise unused.
        /// </summary>
        Weights = 16,
        Dimensions = 17,
        Insurance = 18,
        CustomerReference = 20,
        NumberOfPackages = 21,
        IsResidential = 22,
        CustomValue= 23,
        CustomCurrency = 24
    }
}
