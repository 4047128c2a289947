using Newtonsoft.Json;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel;

namespace ZalmeRex.Model.NetworkModels
{
    /// <summary>
    /// Both members use camelCase JSON keys, and "DTO" stays in the quote key; either may be null
    /// when absent.
    /// </summary>
    public class RebookShipmentResDTO
    {
        /// <summary>
        /// This is shipping order model
        /// </summary>
        [JsonProperty(PropertyName = "shippingOrderModel")]
        public ShippingOrderModel ShippingOrderModel { get; set; }

        /// <summary>
        /// This is shipping quote
        /// </summary>
        [JsonProperty(PropertyName = "shippingQuoteDTO")]
        public ShippingQuoteDTO ShippingQuoteDTO { get; set; }
    }
}
