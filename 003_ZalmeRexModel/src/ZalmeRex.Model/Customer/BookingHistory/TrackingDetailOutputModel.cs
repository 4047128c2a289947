namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TrackingDetailOutputModel.
    /// </summary>
    public class TrackingDetailOutputModel
    {
        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the host.
        /// </summary>
        /// <value>The name of the host.</value>
        public string HostName { get; set; }

        /// <summary>
        /// Gets or sets the name of the printer.
        /// </summary>
        /// <value>The name of the printer.</value>
        public string PrinterName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is voided.
        /// </summary>
        /// <value><c>true</c> if this instance is voided; otherwise, <c>false</c>.</value>
        public bool IsVoided { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display manifest button].
        /// </summary>
        /// <value><c>true</c> if [display manifest button]; otherwise, <c>false</c>.</value>
        public bool DisplayManifestButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display label button].
        /// </summary>
        /// <value><c>true</c> if [display label button]; otherwise, <c>false</c>.</value>
        public bool DisplayLabelButton { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display commercial invoice button].
        /// </summary>
        /// <value><c>true</c> if [display commercial invoice button]; otherwise, <c>false</c>.</value>
        public bool DisplayCommercialInvoiceButton { get; set; }

        /// <summary>
        /// Gets or sets the label delivery method.
        /// </summary>
        /// <value>The label delivery method.</value>
        public string LabelDeliveryMethod { get; set; }

        /// <summary>
        /// Gets or sets the dimension text.
        /// </summary>
        /// <value>The dimension text.</value>
        public string DimensionText { get; set; }

        /// <summary>
        /// Gets or sets the dimension description text.
        /// </summary>
        /// <value>The dimension description text.</value>
        public string DimensionDescriptionText { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is manual collection book type.
        /// </summary>
        /// <value><c>true</c> if this instance is manual collection book type; otherwise, <c>false</c>.</value>
        public bool IsManualCollectionBookType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable extended description].
        /// </summary>
        /// <value><c>true</c> if [enable extended description]; otherwise, <c>false</c>.</value>
        public bool EnableExtendedDescription { get; set; }

        /// <summary>
        /// Gets or sets the is manual shipment.
        /// </summary>
        /// <value>The is manual shipment.</value>
        public byte IsManualShipment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable indemnity bond].
        /// </summary>
        /// <value><c>true</c> if [enable indemnity bond]; otherwise, <c>false</c>.</value>
        public bool EnableIndemnityBond { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is UK mail regular collection.
        /// </summary>
        /// <value><c>true</c> if this instance is UK mail regular collection; otherwise, <c>false</c>.</value>
        public bool IsUKMailRegularCollection { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is amazon.
        /// </summary>
        /// <value><c>true</c> if this instance is amazon; otherwise, <c>false</c>.</value>
        public bool IsAmazon { get; set; }

        /// <summary>
        /// Gets or sets the am collection.
        /// </summary>
        /// <value>The am collection.</value>
        public bool AmCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is off portal shipment.
        /// </summary>
        /// <value><c>true</c> if this instance is off portal shipment; otherwise, <c>false</c>.</value>
        public bool IsOffPortalShipment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sk customer.
        /// </summary>
        /// <value><c>true</c> if this instance is sk customer; otherwise, <c>false</c>.</value>
        public bool IsSKCustomer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable send documents].
        /// </summary>
        /// <value><c>true</c> if [enable send documents]; otherwise, <c>false</c>.</value>
        public bool EnableSendDcouments { get; set; }

        /// <summary>
        /// Gets or sets the DHL parcel tracking number.
        /// </summary>
        /// <value>The DHL parcel tracking number.</value>
        public string DhlParcelTrackingNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is view certificate.
        /// </summary>
        /// <value><c>true</c> if this instance is view certificate; otherwise, <c>false</c>.</value>
        public bool IsViewCertificate { get; set; }

    }
}
