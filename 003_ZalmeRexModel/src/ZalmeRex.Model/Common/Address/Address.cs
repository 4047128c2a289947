/*
 * Plain data holder: every member is an auto-property string with no validation, so any of them
 * may be null or empty when read.
 */
namespace ZalmeRex.Model.Common.Address
{
    /// <summary>
    /// A postal address with its contact
    /// </summary>
    public class Address
    {
        public string ContactName { get; set; }
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string CityName { get; set; }
        public string States { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Kept apart from Phone; nothing here joins the two.
        /// </summary>
        public string PhoneDialCode { get; set; }
        public string Phone { get; set; }
        public string EMail { get; set; }
    }
}
