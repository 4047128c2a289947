/*
 * Two service type strings for manual invoices, one for DHL and one for UPS.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct serviceTypesForManualInvoice
    {
        //Freight Service Types
        public const string DHL = "DHL";
        public const string UPS = "UPSE9926W";
    }
}
