/*
 * Relative URL templates for shipment documents. Each one has composite-format placeholders that
 * string.Format fills in order, {0}, then {1}, then {2}. For example, Receipt formatted with 5, 9
 * and true gives id=5, customerId=9 and hidePrice=True.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct APIDocumentsURL
    {
        public const string ExtendedDescription = "BookingHistory/ExtendedDescription?trackingId={0}";
        public const string Receipt = "BookingHistoryMVC/GenerateReceipt?id={0}&customerId={1}&hidePrice={2}&isAttachment=true";
        public const string CommercialInvoice = "BookingHistoryMVC/CommercialInvoice?id={0}&isAttachment=true";
        public const string ManifestTNT = "BookingHistoryMVC/TNTManifestAttachment?trackingId={0}&isAttachment=true";
        public const string ManifestUPS = "BookingHistoryMVC/EODManifestReportPDF?serviceName=&serviceDate=&trackingId={0}&customerId={1}";
        public const string ImportLabel = "BookingHistoryMVC/ImportBookingDetail?id={0}";
        public const string ImageLabel = "BookingHistoryMVC/ViewLabel?id={0}&customerId={1}&prepareLabel=true";

    }
}
