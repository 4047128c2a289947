/*
 * Holds carrier label data for one tracking history record. This covers the product and service
 * descriptions and the service code, day and time texts, the routing barcode text, the service
 * centre, the sortation hub and the contract number.
 */
namespace ZalmeRex.Model.DBTables
{
    public class TrackingYodelOtherInfo
    {
        public int id { get; set; }
        public int trackings_history_id { get; set; }
        public string product_description { get; set; }
        public string service_description { get; set; }
        public string service_code { get; set; }
        public string day_text { get; set; }
        public string time_text { get; set; }
        public string routing_barcode_text { get; set; }
        public string delivery_service_centre { get; set; }
        public string overnight_sortation_hub { get; set; }
        public string contract_number { get; set; }
        /// <summary>
        /// is_dispatched is a plain bool, so it is false until it is set.
        /// </summary>
        public bool is_dispatched { get; set; }
    }
}
