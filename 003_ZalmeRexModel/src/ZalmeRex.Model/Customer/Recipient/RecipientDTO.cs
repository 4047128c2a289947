/*
 * An address book entry of a customer held as plain properties: reference, residential flag, three
 * address lines, city, postal code, nested CountryDTO and StatesDTO values, contact name, company,
 * and the phone split into dial code and number.
 */
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.Recipient
{
    /// <summary>
    /// An address book entry (recipient) of the customer
    /// </summary>
    public class RecipientDTO
    {
        public int Id { get; set; }
        public string Reference { get; set; }
        public bool Residential { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public CountryDTO Country { get; set; }
        public StatesDTO State { get; set; }
        public string Name { get; set; }
        public string Company { get; set; }
        public string PhoneDialCode { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
    }
}
