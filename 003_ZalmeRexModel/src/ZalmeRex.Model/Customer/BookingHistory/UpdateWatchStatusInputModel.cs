namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class UpdateWatchStatusInputModel.
    /// </summary>
    public class UpdateWatchStatusInputModel
    {
        /// <summary>
        /// Gets or sets the tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// Gets or sets the tracking identifier.
        /// </summary>
        /// <value>The tracking identifier.</value>
        public int TrackingId { get; set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public string Action { get; set; }
    }
}
