using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// It is a data transfer model holds Package details sent by the calling class in the Customer Booking need.
    /// It holds all the list of carrier Services, Service Types, Package Types, Cost Codes,Label Delivery Methods etc.
    /// It also indicates whether to display or validate all the above mentioned controls while loading/validate the page.
    /// </summary>
    public class PackageShipmentDetailDTO
    {
        /// <summary>
        /// Gets or sets Number of Packages
        /// </summary>
        public int NoOfPackages { get; set; }

        /// <summary>
        /// Gets or sets Default box dimensions
        /// </summary>
        public List<Packaging> DefaultBoxSizes { get; set; }
       
        /// <summary>
        /// Gets or sets Service
        /// </summary>
        public ServiceDTO Service { get; set; }

        /// <summary>
        /// Gets or sets ServiceType
        /// </summary>
        public ServiceTypeDTO ServiceType { get; set; }

        /// <summary>
        /// Gets or sets Package
        /// </summary>
        public PackageTypeDTO Package { get; set; }

        /// <summary>
        /// Gets or sets cost Codes
        /// </summary>
        public List<ListItemDTO> CostCodes { get; set; }

        /// <summary>
        /// Gets or sets Description of the Package
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets Enhanced Cover.
        /// Enhanced cover allows you to insure your consigments beyond the standard denominations.
        /// This is charged for according to the current tariff agreement for insurance beyond the standard cover
        /// </summary>
        public string EnhancedCover { get; set; }

        /// <summary>
        /// Gets or sets Sender VAT Number
        /// </summary>
        public string SenderVATNumber { get; set; }

        /// <summary>
        /// Gets or sets Customer Reference
        /// </summary>
        public string CustomerReference { get; set; }

        /// <summary>
        /// Gets or sets Customer Shipment Reference
        /// </summary>
        public string DepartmentReference { get; set; }

        /// <summary>
        /// Gets or sets Cost Code
        /// </summary>
        public string CostCode { get; set; }

        /// <summary>
        /// Gets or sets Contents of the package.
        /// </summary>
        public GlobalTypes.Contents Content { get; set; }

        /// <summary>
        /// Gets or sets Contract
        /// </summary>
        public string Contract { get; set; }

        /// <summary>
        /// Gets or sets Shipment Reference
        /// </summary>
        public string ShipmentRef { get; set; }

        /// <summary>
        ///  Gets or sets Monetary unit for Customs values in the order.
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to Save these values to my preferences
        /// </summary>
        public bool SavePackagePreferences { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to Use my preferences to pre-fill package details
        /// </summary>
        public bool FillPkgDtlFromPreferences { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Terms Accepted
        /// </summary>
        public bool Terms { get; set; }

        /// <summary>
        /// Gets or sets Package Detail
        /// </summary>
        public List<PackageDetailDTO> PackageDetail { get; set; }

        /// <summary>
        /// Gets or sets PalletDetail
        /// </summary>
        public PalletDetailDTO PalletDetail { get; set; }

        /// <summary>
        /// Gets or sets Currencies
        /// </summary>
        public List<string> Currencies { get; set; }

        /// <summary>
        /// Gets or sets Weight Units
        /// </summary>
        public List<EnumItemDTO> WeightUnits { get; set; }

        /// <summary>
        /// Gets or sets Weight Unit
        /// </summary>
        public GlobalTypes.WeightUnits WeightUnit { get; set; }

        /// <summary>
        /// Gets or sets Dimension Unit
        /// </summary>
        public GlobalTypes.DimensionUnits DimensionUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Custom Value
        /// </summary>
        public bool IsVisibleCustomValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is European
        /// </summary>
        public bool IsEuropean { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Length
        /// </summary>
        public bool IsVisibleLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Width
        /// </summary>
        public bool IsVisibleWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Height
        /// </summary>
        public bool IsVisibleHeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Weight
        /// </summary>
        public bool IsVisibleWeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Box Size
        /// </summary>
        public bool IsVisibleBoxSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Enhanced Cover
        /// </summary>
        public bool IsVisibleEnhancedCover { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Commercial Invoice Preference
        /// </summary>
        public bool IsCommercialInvoicePreference { get; set; }

        /// <summary>
        /// Gets or sets Label For Cost Code
        /// </summary>
        public string LabelForCostCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Cost Code
        /// </summary>
        public bool IsVisibleCostCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Disabled Department Reference
        /// </summary>
        public bool IsDisabledDepartmentReference { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Customer Reference
        /// </summary>
        public bool IsVisibleCustomerReference { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Label Delivery Method
        /// </summary>
        public bool IsVisibleLabelDeliveryMethod { get; set; }

        /// <summary>
        /// Gets or sets Label Delivery Method
        /// </summary>
        public string LabelDeliveryMethod { get; set; }

        /// <summary>
        /// Gets or sets Label Delivery Methods
        /// </summary>
        public List<ListItemDTO> LabelDeliveryMethods { get; set; }

        /// <summary>
        /// Gets or sets Collection Type
        /// </summary>
        public ListItemDTO CollectionType { get; set; }

        /// <summary>
        /// Gets or sets Collection Type List
        /// </summary>
        public List<ListItemDTO> CollectionTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Service Type
        /// </summary>
        public bool IsVisibleServiceType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Service Type Description
        /// </summary>
        public bool IsVisibleServiceTypeDesc { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Label Delivery
        /// </summary>
        public bool IsVisibleLabelDelivery { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Cost Code Required.
        /// </summary>
        public bool IsCostCodeRequired { get; set; }

        /// <summary>
        /// Gets or sets Services
        /// </summary>
        public List<ServiceDTO> Services { get; set; }

        /// <summary>
        /// Gets or sets Service Types
        /// </summary>
        public List<ServiceTypeDTO> ServiceTypes { get; set; }

        /// <summary>
        /// Gets or sets Package Types
        /// </summary>
        public List<PackageTypeDTO> PackageTypes { get; set; }

        /// <summary>
        /// Gets or sets Number Of Pallet
        /// </summary>
        public string NumberOfPallet { get; set; }

        /// <summary>
        /// Gets or sets Booking Instruction
        /// </summary>
        public string BookingInstruction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Allow ATL
        /// </summary>
        public bool AllowATL { get; set; }

        /// <summary>
        /// Gets or sets Special Instruction
        /// </summary>
        public string SpecialInstruction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Booking In Required
        /// </summary>
        public bool BookingInRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Same Day Collection
        /// </summary>
        public bool SameDayCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Hand Ball
        /// </summary>
        public bool HandBall { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a restricted collection or not.
        /// </summary>
        public bool RestrictedCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a restricted delivery or not.
        /// </summary>
        public bool RestrictedDelivery { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Tail Lift required.
        /// </summary>
        public bool TailLift { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is the collection a "Fork Lift Truck required".
        /// </summary>
        public bool ForkLift { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this shipment is for Amazon or not.
        /// </summary>
        public bool IsAmazon { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this shipment is non stackable or not.
        /// </summary>
        public bool IsNonStackable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this isAMCollection Option.
        /// </summary>
        public bool AMCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Has Address And Service Validated
        /// </summary>
        public bool HasAddressAndServiceValidated { get; set; }

        public bool LiftGateRequired { get; set; }

        /// <summary>
        /// BookingCartDTO names this flag LiftGateForPickUp, so the two do not match by name when
        /// values are copied. LiftGateRequired, ISMPCompliant and IsFragile do share their names
        /// with BookingCartDTO.
        /// </summary>
        public bool LiftGateRequiredForPickUp { get; set; }

        public bool ISMPCompliant { get; set; }

        public bool IsFragile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Can Be Stacked.
        /// </summary>
        public bool CanBeStacked { get; set; }

        /// <summary>
        /// Gets or sets Remarks to Consignee
        /// </summary>
        public string RemarksToConsignee { get; set; }

        /// <summary>
        /// Gets or sets Default QV Host name
        /// </summary>
        public string DefaultQVHost { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Has Qube Vu Rights
        /// </summary>
        public bool HasQubeVuRights { get; set; }

        /// <summary>
        /// Gets or sets Qube Vu Scan Mode
        /// </summary>
        public int QubeVuScanMode { get; set; }

        /// <summary>
        /// Kept in its lower-case spelling, so anything that binds by exact name must use it as
        /// written. NumberOfPiecesOnAllPallets below is a string and needs parsing before use as a
        /// count.
        /// </summary>
        public bool isVisibleNumberOfPiecesonAllPallets { get; set; }

        public string NumberOfPiecesOnAllPallets { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Show Shipment Charges On Commercial Invoice
        /// </summary>
        public bool ShowShipmentChargesOnCommercialInvoice { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Enhanced Cover Tool Tip
        /// </summary>
        public bool IsVisibleEnhancedCoverToolTip { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether Is Visible NonStackable field or not
        /// </summary>
        public bool IsVisibleNonStackable { get; set; }

        /// <summary>
        /// IsDangerousGoods and UNNumber below hold the values. Nothing in this class clears them
        /// when this flag is false.
        /// </summary>
        public bool IsVisibleDangerousGoods { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether IS Dangerous Goods
        /// </summary>
        public bool IsDangerousGoods { get; set; }

        /// <summary>
        /// Gets or sets UN Number
        /// </summary>
        public string UNNumber { get; set; }

        /// <summary>
        /// CollectionTime and DateOfCollection are strings, unlike BillingDetailDTO.DateCollection,
        /// which is a DateTime. This class fixes no format for them.
        /// </summary>
        public string CollectionTime { get; set; }

        public string DateOfCollection { get; set; }

        public bool IsCollectionConstructionSite { get; set; }

        public bool IsDeliveryConstructionSite { get; set; }

        public bool IsCollectionNotification { get; set; }

        public bool IsDeliveryNotification { get; set; }

        public bool IsNonConveyable { get; set; }

        public bool HandUnloadRequired { get; set; }

        /// <summary>
        /// TimeSlotDate and TimeSlotTime are non-nullable, so with no slot chosen they read
        /// DateTime.MinValue rather than null. TimeSlotRequired is the only sign here that they
        /// hold a real slot.
        /// </summary>
        public bool TimeSlotRequired { get; set; }

        public System.DateTime TimeSlotDate { get; set; }

        public System.DateTime TimeSlotTime { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether Show Box Sizes
        /// </summary>
        public bool ShowBoxSizes { get; set; }

        /// <summary>
        /// Gets or sets World Option Cover
        /// </summary>
        public string WorldOptionCover { get; set; }

        /// <summary>
        /// Gets or sets All Risk Cargo Cover
        /// </summary>
        public string AllRiskCargoCover { get; set; }

        /// <summary>
        /// Gets or sets Insurance Type
        /// </summary>
        public int InsuranceType { get; set; }

        /// <summary>
        /// The drop-off point for each side is held as separate fields. Latitude and longitude are
        /// nullable decimals, so null means no coordinates were given, which is different from 0.
        /// </summary>
        public string CollectionDropOffId { get; set; }

        public decimal? CollectionDropOffLatitude { get; set; }

        public decimal? CollectionDropOffLongitude { get; set; }

        public string CollectionDropOffStreet { get; set; }

        public string CollectionDropOffCity { get; set; }

        public string CollectionDropOffPostCode { get; set; }

        public string CollectionDropOffDescription { get; set; }

        public string DeliveryDropOffId { get; set; }

        public decimal? DeliveryDropOffLatitude { get; set; }

        public decimal? DeliveryDropOffLongitude { get; set; }

        public string DeliveryDropOffStreet { get; set; }

        public string DeliveryDropOffCity { get; set; }

        public string DeliveryDropOffPostCode { get; set; }

        public string DeliveryDropOffDescription { get; set; }

        public bool IsSMSRequired { get; set; }

        public bool IsHouseholdSignature { get; set; }

        public int PODType { get; set; }


        /// <summary>
        /// A single selected item is held beside the list it is chosen from. The selection is a
        /// separate object and is not checked against the list.
        /// </summary>
        public ListItemDTO StatedDay { get; set; }

        public List<ListItemDTO> StatedDayList { get; set; }

        public ListItemDTO StatedTime { get; set; }

        public List<ListItemDTO> StatedTimeList { get; set; }

        public bool isLoadFirstTimeCollection { get; set; }

        public bool isLoadFirstTimeDelivery { get; set; }

        public bool isDropOffVisible { get; set; }

        public bool isDeliveryDropOff { get; set; }

        public bool isCollectionDropOff { get; set; }

        /// <summary>
        /// The isNot flags are independent bools, not derived from isCollectionDropOff and
        /// isDeliveryDropOff, so each pair is set separately.
        /// </summary>
        public bool isNotCollectionDropOff { get; set; }

        public bool isNotDeliveryDropOff { get; set; }

        /// <summary>
        /// A single address string is kept beside the separate street, city and postcode fields.
        /// Nothing here builds it from those parts.
        /// </summary>
        public string CollectionDropOffAddress { get; set; }

        public string DeliveryDropOffAddress { get; set; }

        public bool isHermesCorporateAccount { get; set; }

        public bool isStatedDayVisible { get; set; }

        public bool isVisibleContract { get; set; }

        /// <summary>
        /// This class has no constructor, so every list, this one included, is null until assigned.
        /// BillingDetailDTO, by contrast, starts its lists empty.
        /// </summary>
        public List<string> ContainerSizes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Personal Shipment field or not
        /// </summary>
        public bool isVisiblePersonalShipment { get; set; }
       
        /// <summary>
        /// Gets or sets a value indicating whether Personal Shipment
        /// </summary>
        public bool isPersonalShipment { get; set; }

        /// <summary>
        /// Gets or sets Hazardous Files
        /// </summary>
        public List<string> HazardousFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance Is Visible Hazadous File Upload.
        /// </summary>
        public bool IsVisibleHazadousFileUpload { get; set; }

        /// <summary>
        /// ForkLiftPickUp and ForkLiftRequired are separate from ForkLift above. Nothing here keeps
        /// them in step.
        /// </summary>
        public bool ForkLiftPickUp { get; set; }

        public bool ForkLiftRequired { get; set; }

        public int GoodsCategory { get; set; } 

        /// <summary>
        /// This is separate from DefaultBoxSizes, though both are List&lt;Packaging&gt;, and both
        /// start null.
        /// </summary>
        public List<Packaging> BoxSizes { get; set; }
    }
}
