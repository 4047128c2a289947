/*
 * Represents one shipping address: contact and address text, notification choices, flags that
 * control which address-book and lookup sections are shown, and country and state lists. The
 * constructor gives every string field except ShippingOrderType an empty value and sets
 * ShippingOrderType to "0". It sets all six notification flags false and all six visibility flags
 * true, so a new instance is a blank address with every section shown. Residential,
 * SaveAddressBook, IsDeliveryAddress and CompanyId are left at false or 0.
 */
using System.Collections.Generic;

namespace ZalmeRex.Model.Customer.Shared
{
    public class ShippingAddressDTO
    {
        public ShippingAddressDTO()
        {
            Company = string.Empty;
            ContactName = string.Empty;
            Reference = string.Empty;
            Address1 = string.Empty;
            Address2 = string.Empty;
            Address3 = string.Empty;
            PostalCode = string.Empty;
            CountryCode = string.Empty;
            CountryName = string.Empty;
            StateCode = string.Empty;
            City = string.Empty;
            PhoneDialCode = string.Empty;
            Phone = string.Empty;
            Email = string.Empty;
            LabelForState = string.Empty;
            // ShippingOrderType is a string that holds a number. It starts as "0" rather than
            // empty text, so parsing a new instance's value as an integer gives 0 instead of
            // failing.
            ShippingOrderType = "0";
            // These false assignments repeat the bool default and only make the starting state
            // explicit.
            ShipmentNotification = false;
            DeliveryNotification = false;
            ExceptionNotification = false;
            OtherShipmentNotification = false;
            OtherDeliveryNotification = false;
            OtherExceptionNotification = false;
            // The visibility flags start true, so every optional section is shown unless a caller
            // turns it off.
            IsVisibleCompanyAddressBook = true;
            IsVisibleReference = true;
            IsVisibleFindAddress = true;
            IsVisibleSaveAddressBook = true;
            // The lower-case first letter is part of this property's name; renaming it changes any
            // binding or serialized key that uses the current name.
            isVisibleSaveAddressSection = true;
            IsVisibleAddressBookHeading = true;

            // Countries and States start as empty List instances but are exposed as IList, so any
            // IList implementation can be assigned in their place.
            Countries = new List<CountryDTO>();
            States = new List<StatesDTO>();
        }
        public string Company { get; set; }
        public string ContactName { get; set; }
        public string Reference { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string StateCode { get; set; }
        public string City { get; set; }
        public string PhoneDialCode { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public bool Residential { get; set; }
        public bool SaveAddressBook { get; set; }
        public string LabelForState { get; set; }
        public bool IsDeliveryAddress { get; set; }
        public int CompanyId { get; set; }
        public string ShippingOrderType { get; set; }
        public bool ShipmentNotification { get; set; }
        public bool DeliveryNotification { get; set; }
        public bool ExceptionNotification { get; set; }
        public bool OtherShipmentNotification { get; set; }
        public bool OtherDeliveryNotification { get; set; }
        public bool OtherExceptionNotification { get; set; }
        public bool IsVisibleCompanyAddressBook { get; set; }
        public bool IsVisibleReference { get; set; }
        public bool IsVisibleFindAddress { get; set; }
        public bool IsVisibleSaveAddressBook { get; set; }
        public bool isVisibleSaveAddressSection { get; set; }
        public bool IsVisibleAddressBookHeading { get; set; }
        public IList<CountryDTO> Countries { get; set; }
        public IList<StatesDTO> States { get; set; }
    }
}
