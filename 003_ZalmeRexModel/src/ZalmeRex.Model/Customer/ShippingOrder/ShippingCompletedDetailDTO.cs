using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Data transfer model for displaying shipping result details in Customer booking
    /// </summary>
    public class ShippingCompletedDetailDTO
    {
        /// <summary>
        /// Gets or sets Tracking Key
        /// </summary>
        public string TrackingKey { get; set; }

        /// <summary>
        /// Gets or sets Tracking Id
        /// </summary>
        public int TrackingId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is Thermal Shipment or not
        /// </summary>
        public bool IsThermal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Panel Transaction Reference
        /// </summary>
        public bool IsPanelTransactionRef { get; set; }

        /// <summary>
        /// Gets or sets Payment Transaction Reference
        /// </summary>
        public string PaymentTransactionRef { get; set; }

        /// <summary>
        /// Gets or sets Collection Address
        /// </summary>
        public string CollectionAddress { get; set; }

        /// <summary>
        /// Gets or sets Delivery Address
        /// </summary>
        public string DeliveryAddress { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing Airbill is available or not
        /// </summary>
        public bool IsViewAirBill { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing Commercial Invoice is available or not
        /// </summary>
        public bool IsCommercialInvoice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing Manifest is available or not
        /// </summary>
        public bool IsManifest { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing CN22 label is available, export document
        /// </summary>
        public bool IsAllExport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing CN22 label is available, import document
        /// </summary>
        public bool IsAllImport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing CN22 label, return document
        /// </summary>
        public bool IsLabelImport { get; set; }

        /// <summary>
        /// Gets or sets Shipment Mode
        /// </summary>
        public GlobalTypes.ShipmentMode ShipmentMode { get; set; }

        /// <summary>
        /// Gets or sets Carrier
        /// </summary>
        public string Carrier { get; set; }

        /// <summary>
        /// Gets or sets Error Message
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets Collection Notification
        /// </summary>
        public string CollectionNotification { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether opting paperless invoice through Email is possible for the created shipping.
        /// </summary>
        public bool IsPaperless { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether viewing extended description is possible for the created shipping.
        /// </summary>
        public bool IsExtendedDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether indemnity bond form is available
        /// </summary>
        public bool IsIndemnityBond { get; set; }
    }
}
