/*
 * Defines the customer record and the related records it is loaded with: addresses, service and
 * service type links, package and label preferences, reseller and franchise group links, payment
 * details and pricing group. Values that may be absent are Nullable<T>. Child records appear as
 * List<T> or as single objects beside their id fields. No type here has a constructor or any
 * logic, so every list and child object is null until a caller fills it. Nothing keeps an id such
 * as GroupId or PaymentDetailId in step with the object loaded for it.
 */
using System;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model
{
    public class CustomerDTO
    {
        #region Members
        public int Id { get; set; }
        public Nullable<int> salesPersonId { get; set; }
        public string ReferenceId { get; set; }
        public string Name { get; set; }
        public Nullable<short> Status { get; set; }
        public Nullable<short> Role { get; set; }
        public string LoginId { get; set; }
        public string Password { get; set; }
        public Nullable<DateTime> CreationDt { get; set; }
        public Nullable<DateTime> ActivationDt { get; set; }
        public Nullable<int> PreviousCarrier { get; set; }
        public Nullable<int> GroupId { get; set; }
        public Nullable<int> SecondaryGroupId { get; set; }
        public Nullable<int> Industry { get; set; }
        public string SalesRepresent { get; set; }
        public string RegistrationNumber { get; set; }
        public string VatNumber { get; set; }
        /// <summary>
        /// InvoiceSorting and InvoiceFrequency are plain ints, so unlike InvoiceTerm they cannot be
        /// null and read 0 when unset.
        /// </summary>
        public int InvoiceSorting { get; set; }
        public Nullable<int> InvoiceTerm { get; set; }
        public Nullable<int> PaymentMode { get; set; }
        public Nullable<decimal> LateFees { get; set; }
        public Nullable<bool> EmailInvoice { get; set; }
        public int InvoiceFrequency { get; set; }
        /// <summary>
        /// ObInvoice is a non-nullable bool, while most flags in this class are
        /// Nullable&lt;bool&gt;, where null is a third state beside true and false.
        /// </summary>
        public bool ObInvoice { get; set; }
        public Nullable<int> AccountStatus { get; set; }
        public Nullable<bool> IsBillAddressSame { get; set; }
        public string EmailAddress1 { get; set; }
        public string EmailAddress2 { get; set; }
        public string EmailAddress3 { get; set; }
        public string WORef { get; set; }
        public string Notes { get; set; }
        public Nullable<int> PaymentDetailId { get; set; }
        public Nullable<bool> IsDisabled { get; set; }
        public Nullable<int> CustomerOtherInformationId { get; set; }
        public string LogoPath { get; set; }
        public string CustomerSupport { get; set; }
        public Nullable<decimal> MonthlySpend { get; set; }

        public Nullable<int> ResellerId { get; set; }
        public Nullable<int> RoleGroupId { get; set; }
        public string Website { get; set; }
        public string ReportPassword { get; set; }
        public Nullable<bool> IsShipmentNotification { get; set; }
        public Nullable<int> ShipmentNotificationType { get; set; }
        public Nullable<bool> IsDeliveryNotification { get; set; }
        public Nullable<bool> IsExceptionNotification { get; set; }
        public string ThermalPrinterName { get; set; }
        public string PrimaryMarketingArea { get; set; }
        public string FranchiseNumber { get; set; }
        public string Company { get; set; }
        public Nullable<decimal> CreditLimit { get; set; }
        public bool IsDemoCustomer { get; set; }
        public Nullable<DateTime> AccountStatusModifiedDate { get; set; }
        public Nullable<int> SpecialGroupId { get; set; }
        public Nullable<int> MultiSiteId { get; set; }
        #endregion

        #region Associated Lists

        /// <summary>
        /// Each list stays null, not empty, until loaded, so check for null before iterating.
        /// </summary>
        public List<CustomerServicesDTO> CustomersServices { get; set; }
        public List<CustomerServiceTypesDTO> CustomersServiceTypes { get; set; }
        public List<AddressDTO> Addresses { get; set; }
        public List<CustomerPackagePreferenceDTO> CustomersPackagePreferences { get; set; }
        public List<CustomerPreferenceDTO> CustomersPreferences { get; set; }
        public List<CustomerLabelPreferenceDTO> CustomersLabelPreferences { get; set; }
        public List<CustomerResellerGroupDTO> CustomerResellergroups { get; set; }
        /// <summary>
        /// CustomerFranchiseGroupDTO also appears in GroupDTO.CustomerFranchisegroups; the two
        /// lists are separate and nothing here syncs them.
        /// </summary>
        public List<CustomerFranchiseGroupDTO> CustomerFranchisegroups { get; set; }
        #endregion

        #region Child Objects
        /// <summary>
        /// This is the loaded object for PaymentDetailId, and it can still be null while the id has
        /// a value.
        /// </summary>
        public PaymentDetailDTO PaymentDetails { get; set; }
        public GroupDTO Groups { get; set; }
        #endregion

        #region Business Logic Members
        public List<WarrantyCustomerIdsDTO> WarrantyCustomerIds { get; set; }
        #endregion
    }

    /// <summary>
    /// One address row. CustomerId, CountryId and StateId are nullable keys, and Countries and
    /// States each hold one loaded object.
    /// </summary>
    public class AddressDTO
    {
        public int Id { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public Nullable<int> CountryId { get; set; }
        public Nullable<int> StateId { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public Nullable<int> Type { get; set; }
        public string Email { get; set; }
        public string Address3 { get; set; }
        public string PhoneDialCode { get; set; }
        public string County { get; set; }

        public CountryDTO Countries { get; set; }
        public StatesDTO States { get; set; }
    }

    /// <summary>
    /// Links a customer to a service type with free-text Contents; ServiceTypeId is nullable while
    /// CustomerId is not.
    /// </summary>
    public class CustomerServiceTypesDTO
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public Nullable<int> ServiceTypeId { get; set; }
        public string Contents { get; set; }

        #region Child Objects
        public ServiceTypeDTO ServiceTypes { get; set; }
        #endregion
    }

    /// <summary>
    /// A pricing group with markup and discount settings and its base rates. IsDiscountApplicable
    /// is the only non-nullable flag here, so it reads false when unset while the other flags read
    /// null.
    /// </summary>
    public class GroupDTO
    {
        public int Id { get; set; }
        public Nullable<int> Franchise_id { get; set; }
        public string Name { get; set; }
        public Nullable<int> AccType { get; set; }
        public Nullable<decimal> ExceptionMarkUp { get; set; }
        public Nullable<bool> HidePrice { get; set; }
        public Nullable<decimal> ResellerInsuranceMarkUp { get; set; }
        public Nullable<bool> IsMinmarkupApplicable { get; set; }
        public Nullable<bool> IsPremiumMarkupTicked { get; set; }
        public bool IsDiscountApplicable { get; set; }
        public Nullable<decimal> ParcelkingCommission { get; set; }


        #region Associated Lists

        public List<GroupsBaseRateDTO> GroupsBaserates { get; set; }
        public List<CustomerFranchiseGroupDTO> CustomerFranchisegroups { get; set; }
        #endregion
    }

    public class AccessorialGroupDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// Parent_Id is a non-nullable int, so it holds a number even when unset, namely 0.
        /// </summary>
        public int Parent_Id { get; set; }
        public string Name { get; set; }

        #region Associated Lists

        public List<CustomerAccessorialGroupDTO> CustomerAccessorialgroups { get; set; }
        #endregion
    }

    /// <summary>
    /// The card fields, including expiry month and year, are strings, so any date or number check
    /// happens in code that reads them.
    /// </summary>
    public class PaymentDetailDTO
    {
        public int Id { get; set; }
        public string CardTypes { get; set; }
        public string CardNumber { get; set; }
        public string ExpiryDateMonth { get; set; }
        public string ExpiryDateYear { get; set; }
    }

    /// <summary>
    /// A join between a customer and a service: two ids and the loaded ServiceDTO, with no Id of
    /// its own.
    /// </summary>
    public class CustomerServicesDTO
    {

        public int CustomerId { get; set; }

        public int ServiceId { get; set; }


        #region Child Objects
        public ServiceDTO Services { get; set; }
        #endregion
    }

    /// <summary>
    /// Weight and the three dimensions are strings and must be parsed before any arithmetic.
    /// CustomValue is a decimal that reads 0 when unset, and Id is a long.
    /// </summary>
    public class CustomerPackagePreferenceDTO
    {
        public long Id { get; set; }
        public int CustomerId { get; set; }
        public string Weight { get; set; }
        public string Length { get; set; }
        public string Width { get; set; }
        public string Height { get; set; }
        public decimal CustomValue { get; set; }
    }

    /// <summary>
    /// A join between a customer and a reseller group, with the loaded ResellerGroupDTO in
    /// ResellerGroups.
    /// </summary>
    public class CustomerResellerGroupDTO
    {
        public int CustomerId { get; set; }
        public int ResellergroupId { get; set; }

        #region Child Objects

        public ResellerGroupDTO ResellerGroups { get; set; }

        #endregion
    }
}
