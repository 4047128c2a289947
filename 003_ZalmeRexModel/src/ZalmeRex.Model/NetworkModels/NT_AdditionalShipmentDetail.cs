using Newtonsoft.Json;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.NetworkModels
{
    /// <summary>
    /// Same shape as AdditionalShipmentDetailsResDTO, except that AdditionalShipment is read from
    /// the "AdditionalShipment" key here.
    /// </summary>
    public class AdditionalShipmentDetailsImportResDTO
    {
        /// <summary>
        /// This is for getting additional shipment detail 
        /// </summary>
        [JsonProperty(PropertyName = "AdditionalShipment")]
        public AdditionalShipmentDTO AdditionalShipment { get; set; }

        /// <summary>
        /// This is for ServiceName
        /// </summary>
        [JsonProperty(PropertyName = "ServiceName")]
        public string ServiceName { get; set; }

        /// <summary>
        /// Weight Units in KG/LB
        /// </summary>
        [JsonProperty(PropertyName = "WeightUnit")]
        public int WeightUnit { get; set; }

        /// <summary>
        /// Destination CountryCode
        /// </summary>
        [JsonProperty(PropertyName = "DeliveryCountryCode")]
        public string DeliveryCountryCode { get; set; }
    }


    /// <summary>
    /// Reads AdditionalShipment from the "addlShipmentDetail" key; the remaining keys match the
    /// import class.
    /// </summary>
    public class AdditionalShipmentDetailsResDTO
    {
        /// <summary>
        /// This is for getting additional shipment detail 
        /// </summary>
        [JsonProperty(PropertyName = "addlShipmentDetail")]
        public AdditionalShipmentDTO AdditionalShipment { get; set; }

        /// <summary>
        /// This is for ServiceName
        /// </summary>
        [JsonProperty(PropertyName = "ServiceName")]
        public string ServiceName { get; set; }

        /// <summary>
        /// Weight Units in KG/LB
        /// </summary>
        [JsonProperty(PropertyName = "WeightUnit")]
        public int WeightUnit { get; set; }

        /// <summary>
        /// Destination CountryCode
        /// </summary>
        [JsonProperty(PropertyName = "DeliveryCountryCode")]
        public string DeliveryCountryCode { get; set; }
    }
}
