/*
 * Data holder with auto-properties only; the lower-case, underscored member names are kept as they
 * stand, and every member apart from id and declared_value is a string that may be null.
 */
namespace ZalmeRex.Model.Common.CommodityProduct
{
    /// <summary>
    /// A product of the customer's catalogue, with its customs details
    /// </summary>
    public class CommodityProduct
    {
        public int id { get; set; }
        public string product_name { get; set; }
        public string HTS_number { get; set; }
        public string sku { get; set; }
        /// <summary>
        /// A decimal, so a value never set reads as 0 rather than null.
        /// </summary>
        public decimal declared_value { get; set; }
        public string description { get; set; }
        public string made_of { get; set; }
        public string used_for { get; set; }
        public string part_number { get; set; }
        public string model_number { get; set; }
        public string serial_number { get; set; }
        public string country { get; set; }
    }
}
