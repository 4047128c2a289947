/*
 * Holds one ship-manager shipment: receiver fields, pieces, insurance, packages, collection
 * address, extra shipment detail, units, currency, the list of quotes with the selected one,
 * status, error messages and document flags. The constructor puts in a placeholder selected
 * service marked as an error and creates an empty quote list. It adds one starting package, sets
 * the source type to Normal, pieces and package type to 1, and takes the currency from the region
 * settings.
 */
using System;
using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer.Recipient;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.Customer.ShipManager
{
    public class ShipManagerShipmentInfoDTO
    {
        public ShipManagerShipmentInfoDTO()
        {
            // Default service type
            SelectedServiceType = new ShipManagerQuotationDTO();
            // A new instance therefore has a selected service whose Error is true, with amount
            // zero and null names, so SelectedServiceType is never null on a new instance.
            SelectedServiceType.Error = true;
            ServiceTypeList = new List<ShipManagerQuotationDTO>();
            Status = string.Empty;
            // Pieces starts at 1, matching the single package added below; nothing in this class
            // keeps the two in step afterwards.
            Pieces = 1;
            PackageList = new List<ShipManagerPackageDetail>();
            PackageList.Add(new ShipManagerPackageDetail());
            Type = ShipManagerSourceType.Normal;
            // Enum.Parse converts the region's ISO currency text to CurrencyTypes by member name,
            // case-sensitively. Text that is neither a member name nor a number throws. When
            // RegionDetail is null the currency is the enum's default value.
            ShipmentCurrency = GlobalSettings.RegionDetail != null ? (CurrencyTypes)Enum.Parse(typeof(CurrencyTypes), GlobalSettings.RegionDetail.ISOCurrencySymbol) : default(CurrencyTypes);
            ShipmentPackageType = 1;
        }

        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string OrderNo { get; set; }
        public string Description { get; set; }
        public int Pieces { get; set; }
        public decimal Insurance { get; set; }
        public string ReceiverCompany { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverAddress1 { get; set; }
        public string ReceiverAddress2 { get; set; }
        public string ReceiverAddress3 { get; set; }
        public string ReceiverCountryCode { get; set; }
        public string ReceiverStateCode { get; set; }
        public string ReceiverCity { get; set; }
        public string ReceiverPostCode { get; set; }
        public string ReceiverPhoneDialCode { get; set; }
        public string ReceiverPhone { get; set; }
        public string ReceiverEmail { get; set; }
        /// <summary>
        /// TrackingId and ShipmentDate are nullable, so null means unset rather than 0 or a real
        /// date.
        /// </summary>
        public int? TrackingId { get; set; }
        public DateTime? ShipmentDate { get; set; }
        public ShipManagerSourceType Type { get; set; }
        public CurrencyTypes ShipmentCurrency { get; set; }
        public List<ShipManagerPackageDetail> PackageList { get; set; }
        public RecipientDTO CollectionAddress { get; set; }
        public AdditionalShipmentDTO AdditionalShipmentDetail { get; set; }
        public WeightUnits WeightUnit { get; set; }
        public DimensionUnits DimensionUnit { get; set; }
        public bool CustomDirty { get; set; }
        public ShipManagerQuotationDTO SelectedServiceType { get; set; }
        public List<ShipManagerQuotationDTO> ServiceTypeList { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// ErrorMessageList is not created in the constructor, so it stays null until assigned,
        /// unlike ServiceTypeList and PackageList.
        /// </summary>
        public List<string> ErrorMessageList { get; set; }
        public bool CanGenerateCommercialInvoice { get; set; }
        public bool HasGeneratedCommercialInvoice { get; set; }
        public bool IsProcessing { get; set; }
        public bool CanGenerateCNNDocument { get; set; }
        public bool HasGenerateCNNDocument { get; set; }
        public int ShipmentPackageType { get; set; }
        public string AuthenticationToken { get; set; }
    }
}
