namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TrackingHistoryOtherInfoModel.
    /// </summary>
    public class TrackingHistoryOtherInfoModel
    {
        /// <summary>
        /// Gets or sets the eori number.
        /// </summary>
        /// <value>The eori number.</value>
        public string eori_number { get; set; }

        /// <summary>
        /// Gets or sets the additional comments.
        /// </summary>
        /// <value>The additional comments.</value>
        public string additional_comments { get; set; }

        /// <summary>
        /// Gets or sets the invoice number.
        /// </summary>
        /// <value>The invoice number.</value>
        public string invoice_number { get; set; }
    }
}
