namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TrackingDetailInputModel.
    /// </summary>
    public class TrackingDetailInputModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is import shipment.
        /// </summary>
        /// <value><c>true</c> if this instance is import shipment; otherwise, <c>false</c>.</value>
        public bool IsImportShipment { get; set; }

        /// <summary>
        /// Gets or sets the tracking identifier.
        /// </summary>
        /// <value>The tracking identifier.</value>
        public int TrackingId { get; set; }

        /// <summary>
        /// Gets or sets the service identifier.
        /// </summary>
        /// <value>The service identifier.</value>
        public int ServiceId { get; set; }

        /// <summary>
        /// Gets or sets the carrier.
        /// </summary>
        /// <value>The carrier.</value>
        public string Carrier { get; set; }

        /// <summary>
        /// Gets or sets the tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Gets or sets the pieces.
        /// </summary>
        /// <value>The pieces.</value>
        public int Pieces { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [display commercial invoice button].
        /// </summary>
        /// <value><c>true</c> if [display commercial invoice button]; otherwise, <c>false</c>.</value>
        public bool DisplayCommercialInvoiceButton { get; set; }
    }
}
