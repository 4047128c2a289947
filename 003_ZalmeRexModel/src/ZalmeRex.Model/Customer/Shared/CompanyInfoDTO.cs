/*
 * Holds a company's display and contact details as plain strings: name, logo URL, support email,
 * registration, VAT and contact numbers.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class CompanyInfoDTO
    {
        public string CompanyName { get; set; }
        public string LogoURL { get; set; }
        public string SupportEmail { get; set; }
        public string RegistrationNumber { get; set; }
        public string VATNumber { get; set; }
        public string ContactNumber { get; set; }
    }
}
