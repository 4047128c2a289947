namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class UPSCommercialInvoiceInputModel.
    /// </summary>
    public class UPSCommercialInvoiceInputModel
    {
        /// <summary>
        /// Gets or sets the tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Gets or sets the carrier.
        /// </summary>
        /// <value>The carrier.</value>
        public string Carrier { get; set; }
    }
}
