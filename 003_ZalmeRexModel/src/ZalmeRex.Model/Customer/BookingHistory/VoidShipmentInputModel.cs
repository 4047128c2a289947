namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class VoidShipmentInputModel.
    /// </summary>
    /// <seealso cref="ZalmeRex.Model.Customer.BookingHistory.TrackingStatusInputModel" />
    public class VoidShipmentInputModel : TrackingStatusInputModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is import shipment.
        /// </summary>
        /// <value><c>true</c> if this instance is import shipment; otherwise, <c>false</c>.</value>
        public bool IsImportShipment { get; set; }
    }
}
