namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TrackingStatusInputModel.
    /// </summary>
    public class TrackingStatusInputModel
    {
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
    }
}
