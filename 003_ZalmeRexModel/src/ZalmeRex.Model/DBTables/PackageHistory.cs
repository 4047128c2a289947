/*
 * Describes one package of a tracking history record, linked through trackings_history_id. It
 * holds the weight, the dimension text, the barcode text and a customs value with its currency
 * symbol.
 */
namespace ZalmeRex.Model.DBTables
{
    public class PackageHistory
    {
        public int id { get; set; }
        public int trackings_history_id { get; set; }
        public string tracking_no { get; set; }
        public decimal? weight { get; set; }
        public string dimension { get; set; }
        public decimal? custom_value { get; set; }
        public string bar_code_text_representation { get; set; }
        public string custom_value_currency_symbol { get; set; }
    }
}
