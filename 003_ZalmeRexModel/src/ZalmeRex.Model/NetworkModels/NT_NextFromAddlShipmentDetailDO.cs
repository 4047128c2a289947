using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmeRex.Model.Common.AddlShipmentDetail;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.NetworkModels
{
    /// <summary>
    /// IsError and ErrorMsg travel with the shipment objects; nothing here clears one when the
    /// other is set.
    /// </summary>
    public class NextFromAddlShipmentDetailImportResDTO
    {
        public bool IsError { get; set; }
        public string ErrorMsg { get; set; }
        public AdditionalShipmentDTO AdditionalShipment { get; set; }
        public AddlShipmentDetail AddlShipmentDetail { get; set; }
    }



    /// <summary>
    /// Reads AdditionalShipment from the "addlShipmentDetail" key, while the import variant has no
    /// JsonProperty names.
    /// </summary>
    public class NextFromAddlShipmentDetailResDTO
    {
        /// <summary>
        /// This is for getting next from additional shipment detail in order to do shipment
        /// </summary>
        [JsonProperty(PropertyName = "addlShipmentDetail")]
        public AdditionalShipmentDTO AdditionalShipment { get; set; }

        /// <summary>
        /// This is for getting tracking ids
        /// </summary>
        [JsonProperty(PropertyName = "TrackingIds")]
        public Dictionary<string, int> TrackingIds { get; set; }

        /// <summary>
        /// Collection Notification Message
        /// </summary>
        [JsonProperty(PropertyName = "CollectionNotificationMessage")]
        public string CollectionNotificationMessage { get; set; }

        /// <summary>
        /// For CC Payment
        /// </summary>
        [JsonProperty(PropertyName = "ShipmentOutputModel")]
        public ShipmentOutputModel ShipmentOutput { get; set; }
    }
}
