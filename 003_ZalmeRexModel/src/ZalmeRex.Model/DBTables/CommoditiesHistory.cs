/*
 * Holds one commodity line of a tracking history record's customs data, tied to that record
 * through trackHistory_id.
 */
namespace ZalmeRex.Model.DBTables
{
    public class CommoditiesHistory
    {
        public int id { get; set; }
        public string commodity_description { get; set; }
        public string hts_no { get; set; }
        public string origin_country { get; set; }
        /// <summary>
        /// Quantity and unit value are strings, so callers must parse them before doing any
        /// arithmetic.
        /// </summary>
        public string quantity { get; set; }
        public string unit { get; set; }
        public string unit_value { get; set; }
        public string unit_currency_sign { get; set; }
        public int? trackHistory_id { get; set; }
        public decimal? unit_weight { get; set; }
    }
}
