/*
 * Carries one booking through the customer shipping flow as a flat set of settable values:
 * collection and delivery addresses, package and pallet details, quoted charges, customs
 * declaration lines, and carrier and billing choices for scheduling. It has no constructor or
 * logic, so until a caller sets them every string and list starts null, every number zero, every
 * DateTime DateTime.MinValue and every enum its zero value. Per-item data lives in three nested
 * structs held by value, so a changed item must be written back as a whole value.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// This class holds the Shipping details eg.FromAddress,ToAddress and Package Details.
    /// It is an data holder class for Package Shipping details.
    /// </summary>
    public class BookingCartDTO
    {
        /// <summary>
        /// A public field rather than a property, unlike the other members here, so reflection over
        /// properties alone, such as Type.GetProperties, does not list it.
        /// </summary>
        public int ShipmentType;
        #region Collection or From Address Fields

        /// <summary>
        /// The Deli* block below mirrors these collection fields for the recipient, except for the
        /// VAT number and the three numbered email addresses, which only this side has.
        /// </summary>
        public string CollName { get; set; }

        public string CollRef { get; set; }

        public string CollVatnumber { get; set; }

        public string CollEmailAddress1 { get; set; }

        public string CollEmailAddress2 { get; set; }

        public string CollEmailAddress3 { get; set; }

        public string CollCompany { get; set; }

        public string CollAddress1 { get; set; }

        public string CollAddress2 { get; set; }

        public string CollAddress3 { get; set; }

        public string CollCountryCode { get; set; }

        public string ActualCollCountryCode { get; set; }

        public string CollCountryName { get; set; }

        public string CollStateCode { get; set; }

        public string CollStateName { get; set; }

        public string CollCity { get; set; }

        public string CollPostalcode { get; set; }

        public string CollPhone { get; set; }

        public string CollPhoneDialCode { get; set; }

        public string CollFax { get; set; }

        public string CollEmail { get; set; }

        public GlobalTypes.PaymentMode PaymentMode { get; set; }

        #endregion

        #region Delivery or To Address Fields

        public string DeliName { get; set; }

        public string DeliRef { get; set; }

        public string DeliCompany { get; set; }

        public string DeliAddress1 { get; set; }

        public string DeliAddress2 { get; set; }

        public string DeliAddress3 { get; set; }

        public string DeliCountryCode { get; set; }

        public string ActualDeliCountryCode { get; set; }

        public string DeliCountryName { get; set; }

        public string DeliStateCode { get; set; }

        public string DeliStateName { get; set; }

        public string DeliCity { get; set; }

        public string DeliPostalcode { get; set; }

        public string DeliPhone { get; set; }

        public string DeliPhoneDialCode { get; set; }

        public string DeliFax { get; set; }

        public string DeliEmail { get; set; }

        /// <summary>
        /// Only the delivery side has a residential flag, and it is false unless set.
        /// </summary>
        public bool DeliResidential { get; set; }

        #endregion

        #region Package Details Fields

        /// <summary>
        /// Stays DateTime.MinValue when never assigned, so an unset date can be told apart only by
        /// comparing with that value.
        /// </summary>
        public System.DateTime ShippingDate { get; set; }

        public string Service { get; set; }

        /// <summary>
        /// ServiceId, SelectedServiceId and the lower-case serviceId further down are three
        /// separate properties, since C# names are case-sensitive, and nothing here keeps them in
        /// step.
        /// </summary>
        public int ServiceId { get; set; }

        public int SelectedServiceId { get; set; }

        public string ServiceType { get; set; }

        public string ServiceTypeName { get; set; }

        public int PackageTypeId { get; set; }

        public string PackageType { get; set; }

        public string PackageTypeDescription { get; set; }

        public GlobalTypes.Contents Content { get; set; }

        /// <summary>
        /// No unit conversion happens here; each weight or size is stored exactly as the caller
        /// gives it.
        /// </summary>
        public GlobalTypes.WeightUnits WtUnit { get; set; }

        public GlobalTypes.DimensionUnits DmUnit { get; set; }

        public string Currency { get; set; }

        public string Insurance { get; set; }

        public bool SaveToAddressBook { get; set; }

        public bool SaveCollectionAddress { get; set; }

        public bool SavePackagePreferences { get; set; }

        public bool SaveDescription { get; set; }

        /// <summary>
        /// Both are stored values, not computed from PackageDetails, so changing the packages
        /// leaves them as they were.
        /// </summary>
        public decimal DimWt { get; set; }

        public decimal TotalWt { get; set; }

        public bool bIsEuropeanShipment { get; set; }

        public string LabelDeliveryCode { get; set; }

        public string Description { get; set; }

        public string CustomerReference { get; set; }

        public string SenderVatNo { get; set; }

        public string YodelCotractNumber { get; set; }

        public string DHLGlobalProductCode { get; set; }

        public string DHLLocalProductCode { get; set; }

        public bool LiftGateForPickUp { get; set; }

        public bool LiftGateRequired { get; set; }

        public bool ISMPCompliant { get; set; }

        public bool IsFragile { get; set; }

        public bool CanBeStacked { get; set; }

        public string NumberOfPiecesOnAllPallets { get; set; }

        public bool AllowATL { get; set; }

        public string SpecialInstruction { get; set; }

        /// <summary>
        /// Custom structure for holding Pallet Details
        /// </summary>
        public struct PalletDetail
        {
            public decimal TotalWeight { get; set; }

            public int FullPallets { get; set; }

            public int HalfPallets { get; set; }

            public int QuarterPallets { get; set; }

            public int PalletLifts { get; set; }

            public bool BookingInRequired { get; set; }

            public bool HandBall { get; set; }

            public bool TailLift { get; set; }

            public bool SameDayCollection { get; set; }

            public string BookingInstruction { get; set; }

            public string CollectionServiceCode { get; set; }

            public string CollectionSurchargeCode { get; set; }

            public string DeliveryServiceCode { get; set; }

            public string DeliverySurchargeCode { get; set; }

            public string DeliveryDaysDesc { get; set; }
        }

        /// <summary>
        /// PalletDetail is a struct, so this getter returns a copy and
        /// cart.PalletDetails.FullPallets = 2 does not compile; read it into a local, change the
        /// local, then assign it back. Unset, it holds zero counts, false flags and null strings.
        /// </summary>
        public PalletDetail PalletDetails { get; set; }

        /// <summary>
        /// Custom structure for holding individual package details
        /// </summary>
        public struct PackageDetail
        {
            /// <summary>
            /// Items in PackageDetails are struct values, so packages[0].Wt = 5 does not compile
            /// through the IList indexer; build a changed copy and store it at the same index.
            /// PackageDetails itself is null until assigned.
            /// </summary>
            public int ItemNumber { get; set; }

            public decimal Wt { get; set; }

            public decimal Length { get; set; }

            public decimal Breadth { get; set; }

            public decimal Height { get; set; }

            public decimal CustomValue { get; set; }
        }

        /// <summary>
        /// Gets or sets the total package collections to be shipped.
        /// </summary>
        public IList<PackageDetail> PackageDetails { get; set; }

        #endregion

        #region Quote Fields
        /// <summary>
        /// Each charge is stored on its own; TotalNetCharge is not recomputed here when the others
        /// change.
        /// </summary>
        public decimal BaseCharge { get; set; }

        public decimal FuelSurcharge { get; set; }

        public decimal VATCharge { get; set; }

        public decimal InsuredCharge { get; set; }

        public decimal ExtAreaSurcharge { get; set; }

        public decimal ExtAreaFuelSurcharge { get; set; }

        public decimal AdditionalHandlingCharge { get; set; }

        public decimal AdministrationCharge { get; set; }

        public decimal LargePackageSurcharge { get; set; }

        public decimal OvermaxSizeSurcharge { get; set; }

        public decimal OvermaxWeightSurcharge { get; set; }

        public decimal ResidentialCharge { get; set; }

        public decimal ResidentialFuelSurcharge { get; set; }

        public decimal MarkupCharge { get; set; }

        public decimal ResellerMarkupCharge { get; set; }

        public decimal ResellerMarkupPercentage { get; set; }

        public decimal TotalNetCharge { get; set; }

        public decimal Surcharge { get; set; }

        public decimal PremiumCharge { get; set; }

        public decimal RestrictedDestinationCharge { get; set; }

        public decimal ExporterValidationCharge { get; set; }

        public decimal ElevatedRiskCharge { get; set; }

        #endregion

        #region New FIelds

        public decimal TotalDiscount { get; set; }

        public int serviceId { get; set; }

        /// <summary>
        /// Held as text, unlike ShippingDate, so no date format is enforced here.
        /// </summary>
        public string DeliveryDateTime { get; set; }

        #endregion

        #region Customs Declaration Fields

        public GlobalTypes.CommercialInvoice CommercialInvoiceType { get; set; }

        public string ReceiverTaxId { get; set; }

        public string TradeTerm { get; set; }

        public string ExportReason { get; set; }

        /// <summary>
        /// TotalCustomValue is a decimal while TotalCalculatedValue is text; nothing here keeps
        /// them equal or checks that the text is numeric.
        /// </summary>
        public decimal TotalCustomValue { get; set; }

        public string TotalCalculatedValue { get; set; }

        public string AdditionalComments { get; set; }

        /// <summary>
        /// Custom structure for holding individual goods details
        /// </summary>
        public struct GoodsDetail
        {
            /// <summary>
            /// A struct like PackageDetail, so GoodsDetails entries are replaced rather than edited
            /// in place; Wt, Quantity and UnitPrice are strings, so any total needs parsing first,
            /// and GoodsDetails is null until assigned.
            /// </summary>
            public int ItemNumber { get; set; }

            public string Description { get; set; }

            public string HTSNumber { get; set; }

            public string Wt { get; set; }

            public string CountryCode { get; set; }

            public string Quantity { get; set; }

            public string UnitPrice { get; set; }
        }

        /// <summary>
        /// Gets or sets the goods to be declared for customs.
        /// </summary>
        public IList<GoodsDetail> GoodsDetails { get; set; }
        #endregion

        #region Schedule Page

        public int Id { get; set; }

        public string Name { get; set; }

        public string Uc_key { get; set; }

        public string Uc_password { get; set; }

        public string Account_no { get; set; }

        public string Meter_no { get; set; }

        public string Logo { get; set; }

        public string Code { get; set; }

        public string Transportation_account_no { get; set; }

        /// <summary>
        /// Enum-typed here, while BillingDetailDTO holds the payor choices as text codes, so moving
        /// a value between the two models needs a mapping.
        /// </summary>
        public GlobalTypes.TransportationPayorTypes TransportationPayor { get; set; }

        public string TransportationAccNumber { get; set; }

        public GlobalTypes.DutiesPayorTypes DutiesPayor { get; set; }

        public string DutiesAccNumber { get; set; }

        public GlobalTypes.CollectionOptionTypes CollectionOptions { get; set; }

        /// <summary>
        /// Full DateTime values, unlike the text times in BillingDetailDTO; each is
        /// DateTime.MinValue until set.
        /// </summary>
        public System.DateTime ReadyDate { get; set; }

        public System.DateTime ReadyTime { get; set; }

        public System.DateTime CloseTime { get; set; }

        public GlobalTypes.PickUpLocationTypes PickUpLocation { get; set; }

        public string LocationDescription { get; set; }

        public string PersonalMessage { get; set; }

        public string OtherEmailAddress { get; set; }

        /// <summary>
        /// One flag per notification kind and per recipient, where BillingDetailDTO keeps the same
        /// choices as lists of option codes.
        /// </summary>
        public bool OtherShipmentNotification { get; set; }

        public bool OtherExceptionNotification { get; set; }

        public bool OtherDeliveryNotification { get; set; }

        public string RecipientEmailAddress { get; set; }

        public bool RecipientShipmentNotification { get; set; }

        public bool RecipientExceptionNotification { get; set; }

        public bool RecipientDeliveryNotification { get; set; }


        #endregion
    }
}
