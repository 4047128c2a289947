/*
 * Holds the customs and commercial invoice part of a shipping order. It combines text fields,
 * option lists for dropdowns, flags that show or hide sections, a sold-to address and optional
 * certificate details. The constructor gives most members a non-null starting value, so the object
 * can be bound or serialized before any data is loaded.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;
using System.ComponentModel.DataAnnotations;


namespace ZalmeRex.Model.Customer.ShippingOrder
{
    public class AdditionalShipmentDTO
    {
        /// <summary>
        /// Every string set here starts empty and every list starts as an empty list.
        /// CustomvalueCurrencySign, DestinationCountryCode, InvoiceType and CertificateInfo are
        /// left null.
        /// </summary>
        public AdditionalShipmentDTO()
        {
            this.CustomValue = string.Empty;
            this.Invoice = string.Empty;
            this.Total = string.Empty;
            this.ReasonForExport = string.Empty;
            this.AdditionalComments = string.Empty;
            this.EORINumber = string.Empty;
            this.ReceiverTaxId = string.Empty;
            this.Currency = string.Empty;
            this.CountryCode = string.Empty;
            // The commercial invoice, dropdown and grid visibility flags start true, as does
            // IsCustomValue. The EEI filing flags below start false.
            this.IsVisibleCommercialInvoice = true;
            this.IsVisibleCommercialInvoiceDropdown = true;
            this.IsVisibleGridView = true;
            this.IsCustomValue = true;
            this.InvoiceDetails = new List<ListItemDTO>();
            this.ReasonForExportDetails = new List<ListItemDTO>();
            this.Countries = new List<CountryDTO>();
            this.AdditionalPackageDescription = new List<CommodityDescriptionDTO>();
            this.EEIFilingchecked = false;
            this.IsVisibleAddEditEEIFiling = false;
            this.IsEEIFilingdataExists = false;
            this.IsVisibleUPSNotificationForUSAShipment = false;
            this.ExportType = string.Empty;
            this.ExportTypes = new List<ListItemDTO>();
            this.InvoiceNumber = string.Empty;
            this.ReasonForExportOther = string.Empty;
            this.EORINumbers = string.Empty;
            this.SoldToAddress = new ShippingAddressDTO();
        }

        public ShippingAddressDTO SoldToAddress { get; set; }
        public string CustomValue { get; set; }
        public string Invoice { get; set; }
        public string Total { get; set; }
        public string ReasonForExport { get; set; }
        public string EORINumber { get; set; }
        public string AdditionalComments { get; set; }
        /// <summary>
        /// With ConvertEmptyStringToNull off, MVC model binding keeps a posted empty tax id as an
        /// empty string instead of null, which matches the constructor's default.
        /// </summary>
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string ReceiverTaxId { get; set; }
        public string Currency { get; set; }
        public string CountryCode { get; set; }
        public bool IsCustomValue { get; set; }
        public bool IsVisibleGridView { get; set; }
        public bool IsVisibleCommercialInvoice { get; set; }
        public bool IsVisibleCommercialInvoiceDropdown { get; set; }
        public List<ListItemDTO> InvoiceDetails { get; set; }
        public List<ListItemDTO> ReasonForExportDetails { get; set; }
        /// <summary>
        /// Declared as IList, but the constructor fills it with a List.
        /// </summary>
        public IList<CountryDTO> Countries { get; set; }
        public List<CommodityDescriptionDTO> AdditionalPackageDescription { get; set; }
        public string CustomvalueCurrencySign { get; set; }
        public string DestinationCountryCode { get; set; }
        public bool EEIFilingchecked { get; set; }
        public bool IsVisibleAddEditEEIFiling { get; set; }
        public bool IsEEIFilingdataExists { get; set; }
        public bool IsVisibleUPSNotificationForUSAShipment { get; set; }
        public string ExportType { get; set; }
        public List<ListItemDTO> ExportTypes { get; set; }
        public string InvoiceNumber { get; set; }
        public string ReasonForExportOther { get; set; }
        public string EORINumbers { get; set; }
        /// <summary>
        /// Nullable, and the constructor leaves it null until a type is chosen.
        /// </summary>
        public int? InvoiceType { get; set; }
        public CertificateAdditionalInfoDTO CertificateInfo { get; set; }
    }

    /// <summary>
    /// Extends the shared certificate detail with an actual delivery country code and a list of
    /// destination countries. Neither member is initialized here.
    /// </summary>
    public class CertificateAdditionalInfoDTO : ZalmeRex.Model.Common.AddlShipmentDetail.CertificateDetail
    {
        public string ActualDeliveryCountryCode { get; set; }
        public IList<Customer.Shared.CountryDTO> DestinationCountries { get; set; }
    }
}
