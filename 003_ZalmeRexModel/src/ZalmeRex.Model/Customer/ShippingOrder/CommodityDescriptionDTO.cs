namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Describes a single product in a shipment. 
    /// Used in the Commercial Invoice document, for international shipments.
    /// </summary>
    public class CommodityDescriptionDTO
    {
        public int RowNumber { get; set; }

        public string Description { get; set; }

        public string HTSNo { get; set; }

        public string Quantity { get; set; }

        public string UnitPrice { get; set; }

        /// <summary>
        /// LineTotal is stored, not worked out from Quantity and UnitPrice. All three are strings,
        /// so whoever fills them does any parsing.
        /// </summary>
        public string LineTotal { get; set; }

        public string CountryCode { get; set; }

        public string Weight { get; set; }

        public bool IsVisibleAdd { get; set; }

        public bool IsVisibleRemove { get; set; }
    }
}
