/*
 * Carries the customs part of the additional shipment detail form: commercial invoice type, trade
 * and export terms, customs values, goods lines, certificate and sold-to address. It also carries
 * the option lists and visibility flags that decide which parts of the form show. Values come both
 * as typed fields and as text. For example, TotalCustomValue is a decimal, while CustomValue,
 * Total and TotalCalculatedValue are strings, so code that reads them must parse and format them
 * consistently. The class holds data only and runs no checks.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.AddlShipmentDetail;
using ZalmeRex.Model.Customer.ShippingOrder;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.NetworkModels
{
    public class AddlShipmentDetailReqDTO
    {
        public GlobalTypes.CommercialInvoice CommercialInvoiceType { get; set; }
        public string ReceiverTaxId { get; set; }
        public string TradeTerm { get; set; }
        public string ExportReason { get; set; }
        public decimal TotalCustomValue { get; set; }
        public string EORINumber { get; set; }
        public string TotalCalculatedValue { get; set; }
        public string AdditionalComments { get; set; }
        public bool EEIFilingchecked { get; set; }
        public string ExportType { get; set; }
        public string InvoiceNumber { get; set; }
        public string ExportReasonOther { get; set; }
        public IList<AddlShipmentDetail.GoodsDetail> GoodsDetails { get; set; }
        public CertificateDetail CertificateDetail { get; set; }
        public ShippingAddressDTO SoldToAddress { get; set; }
        public string CustomValue { get; set; }
        public string Invoice { get; set; }
        public string Total { get; set; }
        public string ReasonForExport { get; set; }
        public string Currency { get; set; }
        public string CountryCode { get; set; }
        public bool IsCustomValue { get; set; }
        /// <summary>
        /// These flags only record which parts of the form are shown. Nothing here enforces them.
        /// </summary>
        public bool IsVisibleGridView { get; set; }
        public bool IsVisibleCommercialInvoice { get; set; }
        public bool IsVisibleCommercialInvoiceDropdown { get; set; }
        public List<ListItemDTO> InvoiceDetails { get; set; }
        public List<ListItemDTO> ReasonForExportDetails { get; set; }
        public List<CountryDTO> Countries { get; set; }
        public List<CommodityDescriptionDTO> AdditionalPackageDescription { get; set; }
        public string CustomvalueCurrencySign { get; set; }
        public string DestinationCountryCode { get; set; }
        /// <summary>
        /// EEI filing state is held as four independent flags, so a caller must set each one. None
        /// is derived from the others.
        /// </summary>
        public bool IsVisibleEEIFiling { get; set; }
        public bool IsDisabledEEIFiling { get; set; }
        public bool IsVisibleAddEditEEIFiling { get; set; }
        public bool IsEEIFilingdataExists { get; set; }
        public bool IsVisibleUPSNotificationForUSAShipment { get; set; }
        public List<ListItemDTO> ExportTypes { get; set; }
        public string ReasonForExportOther { get; set; }
        public string EORINumbers { get; set; }
        public CertificateAdditionalInfoDTO CertificateInfo { get; set; }
        /// <summary>
        /// Nullable, so an unset invoice type stays null rather than becoming zero.
        /// </summary>
        public int? InvoiceType { get; set; }
    }
}
