using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Common.QuoteDetail;

namespace ZalmeRex.Model.Common.AvailableServicesAndRates
{
    /// <summary>
    /// One quoted service option, plus the collection and delivery details echoed with it. Prices
    /// are strings, so BPrice, VAT and Total must be parsed before any arithmetic.
    /// </summary>
    [Serializable]
    public class AvailableServicesAndRates
    {
        /// <summary>
        /// Name of the carrier.
        /// </summary>
        public string ServiceName { get; set; }

        public string ServiceURL { get; set; }

        /// <summary>
        /// service type description from API provider.
        /// </summary>
        public string ServiceTypeName { get; set; }

        /// <summary>
        /// service type code.
        /// </summary>
        public string ServiceId_ServiceTypeCode { get; set; }

        /// <summary>
        /// base price excluding VAT
        /// </summary>
        public string BPrice { get; set; }

        /// <summary>
        /// VAT amount.
        /// </summary>
        public string VAT { get; set; }

        /// <summary>
        /// total value with VAT added.
        /// </summary>
        public string Total { get; set; }

        /// <summary>
        /// Pickup Date - invoke after get quote.
        /// </summary>
        public string Pickup { get; set; }

        /// <summary>
        /// Date and time of delivery
        /// </summary>
        public String DeliveryDateTime { get; set; }

        /// <summary>
        /// country code of recipient address.
        /// </summary>
        public string DeliveryCountryCode { get; set; }

        /// <summary>
        /// country code of collection address.
        /// </summary>
        public string CollectionCountryCode { get; set; }

        /// <summary>
        /// package type (0/1/2) 0->pallet / 1->Package / 2->others (label/doc)
        /// </summary>
        public string PackageType { get; set; }

        /// <summary>
        /// package type description to be shown in the UI
        /// </summary>
        public string PackageTypeDescription { get; set; }

        public string CollectionPostCode { get; set; }

        public string DeliveryPostCode { get; set; }

        public string CollectionState { get; set; }

        public string DeliveryState { get; set; }

        public string CollectionCity { get; set; }

        public string DeliveryCity { get; set; }

        public string CollectionAddress1 { get; set; }

        public string CollectionAddress2 { get; set; }

        public string CollectionAddress3 { get; set; }

        public string CollectionCompany { get; set; }

        public string CollectionContactName { get; set; }

        public string CollectionReference { get; set; }

        public string DeliveryAddress1 { get; set; }

        public string DeliveryAddress2 { get; set; }

        public string DeliveryAddress3 { get; set; }

        public string DeliveryCompany { get; set; }

        public string DeliveryContactName { get; set; }

        public string DeliveryReference { get; set; }

        /// <summary>
        /// Only the collection side has a separate dial code. Delivery has DeliveryPhoneNumber
        /// alone.
        /// </summary>
        public string CollectionPhoneDialCode { get; set; }

        public string CollectionPhoneNumber { get; set; }

        public String CollectionEmail { get; set; }

        public string DeliveryPhoneNumber { get; set; }

        public String DeliveryEmail { get; set; }

        /// <summary>
        /// Null until assigned. Test for null before searching it.
        /// </summary>
        public string[] RestrictedServices { get; set; }

        public Boolean IsResidential { get; set; }

        public Boolean IsCollectionResedential { get; set; }

        /// <summary>
        /// Stored as text, while InsuranceGoodsValue is a decimal. The two are not kept in step by
        /// this class.
        /// </summary>
        public string Insurance { get; set; }

        public string CollectionRecipientId { get; set; }

        public string DeliveryRecipientId { get; set; }

        /// <summary>
        /// if the variable is true in the callConnote(CustomDelivery... )finalRequest flags
        /// then the four variable should be populated
        /// </summary>
        public bool IsDeliveryTime { get; set; } //If true Delivery Timeframe displayed

        /// <summary>
        /// Built on every read and never stored. XmlSerializer skips get-only properties, and there
        /// is no backing field for binary serialization, so Rate is never written out. Example:
        /// ServiceName "Alpha", ServiceTypeName "Next Day" and Total "12.50" give "Alpha Next Day
        /// 12.50". Null parts become empty text, so the separating spaces stay.
        /// </summary>
        public string Rate
        {
            get
            {
                return (ServiceName + " " + ServiceTypeName + " " + Total);
            }
        }

        /// <summary>
        /// how did  the Shipment live and how they are going to live(last mile)
        /// Possible values - PP (point to point) -> PD (point to Door) -> DD (door to Door)
        /// </summary>
        public GlobalTypes.ShipmentMode ShipmentType { get; set; }

        /// <summary>
        /// Mode if Customer Selected Freight
        /// (2- LTL , 3- FCL ) 
        /// </summary>
        public short ShipmentTypeMode { get; set; }

        /// <summary>
        /// type of collection required - 0 - Drop off / 1 - Collection 
        /// </summary>
        public int CollectionType { get; set; }

        /// <summary>
        /// - type of Services - 0 - Standard / 1 - expedite / 2 -line haul 
        /// </summary>
        public int ServiceTypeCategory { get; set; }

        // for freight ltl start
        public Boolean IsLTL { get; set; }

        /// <summary>
        /// IsLTL, IsFCL and ShipmentTypeMode (2 or 3) are set independently. This class does not
        /// keep them consistent.
        /// </summary>
        public Boolean IsFCL { get; set; }

        public Boolean IsNonStackable { get; set; }

        public Boolean IsNonConveyable { get; set; } //is conveyable satisfied by inverse nature

        public Boolean IsCollectionLiftGate { get; set; }

        public Boolean IsDeliveryLiftGate { get; set; }

        public Boolean IsCollectionConstructionSite { get; set; }

        public Boolean IsDeliveryConstructionSite { get; set; }

        public Boolean IsCollectionNotification { get; set; }

        public Boolean IsDeliveryNotification { get; set; }
        //eof freight ltl      

        //personal shipment
        public Boolean IsDangerousGoods { get; set; }

        public Boolean IsPersonalShipment { get; set; }

        public string GoodsDescription { get; set; }

        public decimal InsuranceGoodsValue { get; set; }

        /// <summary>
        /// Null means no collection point date was chosen. It is not a default date.
        /// </summary>
        public DateTime? CollectionPointDate { get; set; }

        public string DeliveryTimeFrame { get; set; }


        /// <summary>
        /// - package breakup , length of each piece in the ltl boxes.
        /// it  is the part of Package class, it will be made a list in the Package class
        /// </summary>
        [Serializable]
        public struct PackageDetail
        {
            public Int32 ItemNumber { get; set; }      // completely for freight ltl
            public decimal Weight { get; set; }// <totalPackageWeight> in kg eg : 88.255
            public decimal Length { get; set; }// <cm> - package breakup , length of each piece in the boxes
            public decimal Breadth { get; set; }// <cm> - package breakup , -> breadth of each piece  in boxes
            public decimal Height { get; set; }//<cm> - package breakup , height of each piece in boxes
            public decimal CustomValue { get; set; } // in ltl it is basically custom in kg - completely for freight ltl
            public String ContainerSize { get; set; }// 20ft | 40ft | 40ft HighCube  - Dummy , These 3 info only for FCL - //completely for freight ltl
        }

        /// <summary>
        /// - package breakup , length of each piece in the ltl boxes.
        /// it  is the part of Package class, it will be made a list in the Package class
        /// </summary>
        public IList<PackageDetail> PackageDetails { get; set; }

        /// <summary>
        /// For pallet shipment
        /// </summary>
        public PalletDetail PalletDetails { get; set; }

        /// <summary>
        /// A value type, so PalletDetails is never null. Unset, it reads as zero weight and zero
        /// pallets, so zero cannot be told apart from not provided. PalletDetails.FullPallets = n
        /// does not compile; assign a whole new PalletDetail instead.
        /// </summary>
        [Serializable]
        public struct PalletDetail
        {
            public decimal TotalWeight { get; set; }
            public int FullPallets { get; set; }
            public int HalfPallets { get; set; }
            public int QuarterPallets { get; set; }
        }

        /// <summary>
        /// Details how pricing being fectched.
        /// </summary>
        public QuoteDetail.QuoteDetail QuoteDetail { get; set; }

        public short QuoteOrderByMode { get; set; }

        /// <summary>
        /// display DropOff shops
        /// </summary>
        public bool IsCollectionDropOffRequired { get; set; }

        public bool IsDeliveryDropOffRequired { get; set; }

        /// <summary>
        /// The shop lists are null by default. The chosen shop is copied into the flat
        /// CollectionDropOff and DeliveryDropOff fields below.
        /// </summary>
        public IList<DortaRen.DropOffDetail> CollectionDropOffShops { get; set; }

        public IList<DortaRen.DropOffDetail> DeliveryDropOffShops { get; set; }

        // Selected dropOff shop details
        public string CollectionDropOffId { get; set; }

        /// <summary>
        /// Nullable, because 0 is a valid latitude or longitude. Null is the only marker for no
        /// coordinates.
        /// </summary>
        public decimal? CollectionDropOffLatitude { get; set; }

        public decimal? CollectionDropOffLongitude { get; set; }

        public string CollectionDropOffDescription { get; set; }

        public string CollectionDropOffStreet { get; set; }

        public string CollectionDropOffCity { get; set; }

        public string CollectionDropOffPostCode { get; set; }

        // Combination of CompanyName + AddressLine1 of ZalmeRex.Model.Common.Address.Address
        public string CollectionDropOffAddress { get; set; }

        //working hours {mon:00.00-12.00} 'New line' {tue:00.00-12.00}, only for collection drop off
        public string CollectionDropOffTime { get; set; }


        /// <summary>
        /// Mirrors the collection drop-off fields but has no combined address or opening-hours
        /// field.
        /// </summary>
        public string DeliveryDropOffId { get; set; }

        public decimal? DeliveryDropOffLatitude { get; set; }

        public decimal? DeliveryDropOffLongitude { get; set; }

        public string DeliveryDropOffDescription { get; set; }

        public string DeliveryDropOffStreet { get; set; }

        public string DeliveryDropOffCity { get; set; }

        public string DeliveryDropOffPostCode { get; set; }


        // Notifications
        public bool IsSMSRequired { get; set; }

        /// <summary>
        /// 1- Signature, 2 - URL Pod
        /// </summary>
        public int PODType { get; set; }
    }
}
