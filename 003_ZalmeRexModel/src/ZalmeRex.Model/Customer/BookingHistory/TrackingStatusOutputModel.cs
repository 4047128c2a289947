using ZalmeRex.Model.Common.TrackStatusDetail;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TrackingStatusOutputModel.
    /// </summary>
    public class TrackingStatusOutputModel
    {
        /// <summary>
        /// Gets or sets the redirect URL.
        /// </summary>
        /// <value>The redirect URL.</value>
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Gets or sets the track status detail.
        /// </summary>
        /// <value>The track status detail.</value>
        public TrackStatusDetailExtended TrackStatusDetail { get; set; }
    }
}
