namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Data transfer model for printing view labels in Customer Booking
    /// </summary>
    public class PrintViewLabelOutputModel
    {
        /// <summary>
        /// Gets or sets File Path
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets Url Referrer
        /// </summary>
        public string UrlReferrer { get; set; }

        /// <summary>
        /// Gets or sets Printer Name
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is UKMail Regular Collection Booking
        /// </summary>
        public bool IsUKMailRegularCollection { get; set; }
    }
}
