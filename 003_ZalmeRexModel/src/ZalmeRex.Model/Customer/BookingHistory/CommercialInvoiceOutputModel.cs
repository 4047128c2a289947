/*
 * Carries commercial invoice data: the tracking history and its extra info, the commodity lines,
 * and plain string fields for receiver address, export reason, weight unit and country.
 */
using System.Collections.Generic;
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class CommercialInvoiceOutputModel
    {
        public TrackingHistoryModel TrackingHistory { get; set; }
        public string AccountNo { get; set; }
        public IList<CommoditiesHistory> CommodityHistories { get; set; }
        public TrackingHistoryOtherInfoModel TrackingHistoryOtherInfo { get; set; }
        public string ReceiverAddress { get; set; }
        public string ReasonForExport { get; set; }
        public string WeightUnitString { get; set; }
        public string Country { get; set; }
    }
}
