/*
 * Groups the payloads for several booking history outputs into one container.
 * BookingHistoryExportModels holds one reference per output kind, each typed as a small class
 * declared below. Nothing here requires more than one of them to be set, and any left unset stay
 * null. The nested classes mostly wrap shared tracking types, with flags such as IsAttachment or
 * IsMailAttachment carried beside the data.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.Address;
using ZalmeRex.Model.Common.TrackStatusDetail;
using ZalmeRex.Model.DBTables;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class BookingHistoryExportModels
    {
        public GenerateReceipt generateReceipt { get; set; }

        public ExtendedDescription extendedDescription { get; set; }

        public TrackingStatusModel trackingStatus { get; set; }

        public CommercialInvoice commercialInvoice { get; set; }

        public TNTManifestAttachment tNTManifestAttachment { get; set; }

        public ViewLabel viewLabel { get; set; }

        public ImportBookingDetail importBookingDetail { get; set; }

        public BookingSummary bookingSummary { get; set; }
    }

    /// <summary>
    /// Receipt payload made of tracking history rows and one total price. HidePrice and
    /// IsWarrantyEnabled are only carried beside that data and are not applied to it here.
    /// </summary>
    public class GenerateReceipt
    {
        public List<TrackingHistoryDTO> trackingHistoryList { get; set; }
        public TotalPriceDTO TotalPrice { get; set; }
        public bool HidePrice { get; set; }
        public bool IsWarrantyEnabled { get; set; }
        public bool IsAttachment { get; set; }
    }

    public class ExtendedDescription
    {
        public string Description { get; set; }
    }

    public class TrackingStatusModel
    {
        public TrackStatusDetailExtended TrackStatusDetailExtended { get; set; }

        public bool IsMailAttachment { get; set; }
    }

    /// <summary>
    /// TrackingHistoryList is typed as a single TrackingHistoryDTO, not a list. This class differs
    /// from CommercialInvoiceOutputModel in the same namespace, which uses other types for similar
    /// data.
    /// </summary>
    public class CommercialInvoice
    {
        public TrackingHistoryDTO TrackingHistoryList { get; set; }
        public string AccountNo { get; set; }
        public IList<CommoditiesHistory> CommodityHistories { get; set; }
        public int TrackingId { get; set; }
        public TrackingHistoryOtherInfo trackingHistoryOtherInfo { get; set; }
        public bool IsAttachment { get; set; }
    }

    public class TNTManifestAttachment
    {
        public bool IsDisplayPrintDialog { get; set; }
        public List<TNTManifestDTO> TNTManifest { get; set; }
    }

    /// <summary>
    /// The property is spelled viewLabel because a C# member may not share its enclosing type's
    /// exact name, and the lower-case form is a different identifier.
    /// </summary>
    public class ViewLabel
    {
        public List<ViewLabelDTO> viewLabel { get; set; }
    }

    public class ImportBookingDetail
    {
        public int trackingId { get; set; }
    }

    /// <summary>
    /// Origin and destination are two separate Address references, and nothing here ties them to
    /// trackingHistoryDetail.
    /// </summary>
    public class BookingSummary
    {
        public TrackingHistoryDTO trackingHistoryDetail { get; set; }
        public Address origin { get; set; }
        public Address destination { get; set; }
    }
}
