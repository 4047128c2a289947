/*
 * Plain data-carrying classes for customer records: a full customer profile, its parent entry,
 * login counts, single login sessions and support contact details. They hold no logic or
 * validation, so every property stays null or default until a caller fills it. Any parsing or
 * formatting of their values happens in the code that reads or writes them.
 */
namespace ZalmeRex.Model.Common.CustomerDetail
{
    /// <summary>
    /// Carries a customer's whole profile in one flat object, mixing account, contact, two address
    /// groups and invoicing settings. Nothing ties Id, reference and referenceId together, so
    /// callers must keep them consistent.
    /// </summary>
    public class CustomerDetail
    {
        public string reference { get; set; }

        public int Id { get; set; }

        public string referenceId { get; set; }

        public int SalesPersonId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Dates are held as strings, not DateTime, so sorting or comparing them depends on the
        /// text format the producer wrote.
        /// </summary>
        public string CreationDate { get; set; }

        public string ActivationDate { get; set; }

        public string WORef { get; set; }

        /// <summary>
        /// MonthlySpend is text while CreditLimit is decimal, so any arithmetic on spend needs a
        /// parse first.
        /// </summary>
        public string MonthlySpend { get; set; }

        public string ResellerFranchiseName { get; set; }

        public string PreviousCarrier { get; set; }

        public string CustomerGroup { get; set; }

        public string SecondaryCustomerGroup { get; set; }

        public decimal CreditLimit { get; set; }

        public string SalesRep { get; set; }

        public string RegistrationNumber { get; set; }

        public string VatNumber { get; set; }

        public string SupportPhone { get; set; }

        public string CompanyWebsite { get; set; }

        public string LoginId { get; set; }

        public string Password { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// The C_ group has country code and dial code fields that the B_ group starting at
        /// B_Address1 lacks, so the two groups cannot be copied field for field.
        /// </summary>
        public string C_Address1 { get; set; }

        public string C_Address2 { get; set; }

        public string C_Address3 { get; set; }

        public string C_CountryCode { get; set; }

        public string C_Country { get; set; }

        public string C_State { get; set; }

        public string C_City { get; set; }

        public string C_PostalCode { get; set; }

        public string C_PhoneDialCode { get; set; }

        public string C_Phone { get; set; }

        public string C_Fax { get; set; }

        public string C_Email { get; set; }

        public string B_Address1 { get; set; }

        public string B_Address2 { get; set; }

        public string B_Address3 { get; set; }

        public string B_Country { get; set; }

        public string B_State { get; set; }

        public string B_City { get; set; }

        public string B_PostalCode { get; set; }

        public string B_Phone { get; set; }

        public string B_Fax { get; set; }

        public string B_Email { get; set; }

        public string InvoiceSorting { get; set; }

        public string InvoiceTerm { get; set; }

        public string PaymentMethod { get; set; }

        public string InvoiceLateFees { get; set; }

        public string InvoiceFrequency { get; set; }

        public string AccountStatus { get; set; }

        public string EmailAddress1 { get; set; }

        public string EmailAddress2 { get; set; }

        public string EmailAddress3 { get; set; }

        public string FranchiseNumber { get; set; }

        public string RoleGroup { get; set; }

        /// <summary>
        /// Declared int, unlike the string-typed invoice settings around it, so an unset value
        /// reads as 0.
        /// </summary>
        public int Invoicefrequency_specificdate { get; set; }

        public string Invoice_options { get; set; }

        /// <summary>
        /// Role is a short here and in CustomerParentDetail, so values pass between the two without
        /// conversion.
        /// </summary>
        public short Role { get; set; }

        public bool IsDisabled { get; set; }

        public bool IsDemoCustomer { get; set; }

        public bool IsResidential { get; set; }

    }

    public class CustomerParentDetail
    {
        public int Id { get; set; }

        public short Role { get; set; }

        public string FranchiseResellerNo { get; set; }

        public string FranchiseMultisiteName { get; set; }

    }

    /// <summary>
    /// Holds one login total per customer, whereas CustomerLoginDetails holds one row per session
    /// with its times and IP address as strings.
    /// </summary>
    public class CustomerLogInformation
    {
        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public int LoginCount { get; set; }
    }

    public class CustomerLoginDetails
    {
        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string LoginTime { get; set; }

        public string LogoutTime { get; set; }

        public string IpAddress { get; set; }
    }

    public class CustomerSupportInfo
    {
        public string ManagerName { get; set; }
        public string PhoneNo { get; set; }
        public string SupportPhoneNo { get; set; }
        public decimal CreditBalance { get; set; }
    }
}
