namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail Invoice Charge Code
    /// </summary>
    public struct UKMailInvoiceChargeCode
    {
        /// <summary>
        /// Upper-case codes; an ordinal comparison rejects "iod".
        /// </summary>
        public const string IOD = "IOD";
        public const string IOW = "IOW";
        public const string BKA = "BKA"; //Delivery Tail lift
        public const string BIC = "BIC";
        
    }
}
