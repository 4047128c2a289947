/*
 * Defines the shapes a quotation travels in. QuotationDTO holds the whole request: collection and
 * delivery details, package and pallet data, service lists, rates and option flags. QuoteDetailDTO
 * holds one priced service line. QuotationPackageDetailDTO holds one package line keyed by
 * QuotationId. QuoteRateExceptionDTO pairs a carrier with an error. SendQuoteMailDTO wraps a full
 * QuotationDTO for sending by mail. All properties are plain get/set, so nothing here computes
 * prices or validates values.
 */
using System;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.DBTables;

namespace ZalmeRex.Model.Customer.Quote
{
    public class QuotationDTO
    {
        /// <summary>
        /// A long, matching the type of QuotationPackageDetailDTO.QuotationId.
        /// </summary>
        public long Id { get; set; }
        public int CustomerId { get; set; }
        public string QuoteReference { get; set; }

        public string ContactPerson { get; set; }

        /// <summary>
        /// DateOfQuote is a string while CollectionPointDate is a DateTime, so the two dates are
        /// parsed and formatted differently.
        /// </summary>
        public string DateOfQuote { get; set; }
        public string ShipmentType { get; set; }
        public int ShipmentMode { get; set; }

        public string PackageTypeName { get; set; }

        public int NoOfPackages { get; set; }

        /// <summary>
        /// Each location is carried twice: as code and name strings here, and as StatesDTO and
        /// CountryDTO objects further down. Nothing keeps the two forms in step.
        /// </summary>
        public string CollectionCountryCode { get; set; }
        public string CollectionCountryName { get; set; }
        public string CollectionStateCode { get; set; }
        public string CollectionStateName { get; set; }

        public string CollectionCity { get; set; }
        public string CollectionPostCode { get; set; }
        public string CollectionContactName { get; set; }

        public string DeliveryCountryCode { get; set; }
        public string DeliveryCountryName { get; set; }
        public string DeliveryStateCode { get; set; }
        public string DeliveryStateName { get; set; }
        public string DeliveryCity { get; set; }
        public string DeliveryPostCode { get; set; }
        public string DeliveryContactName { get; set; }
        public bool IsCollectionTimeDisplay { get; set; }

        public bool IsDeliveryResidential { get; set; }
        public bool IsCollectionResidential { get; set; }
        public bool IsQuotationNeedToAutoSaved { get; set; }
        public StatesDTO CollectionState { get; set; }
        public CountryDTO CollectionCountry { get; set; }
        public StatesDTO DeliveryState { get; set; }
        public CountryDTO DeliveryCountry { get; set; }
        /// <summary>
        /// ErrorMessageList sits beside this list, so one quote can carry rates and per-carrier
        /// errors together.
        /// </summary>
        public IList<AvailableServicesAndRates> ServiceRateList { get; set; }
        public PackageDTO PackageType { get; set; }
        public PalletDetailDTO PalletDetail { get; set; }
        public List<PackageDetailDTO> PackageDetail { get; set; }
        public List<AvailableServiceDTO> AllowedServices { get; set; }
        public List<QuoteRateExceptionDTO> ErrorMessageList { get; set; }

        public CountryDTO QuoteDefaultDeliverycountry { get; set; }
        public string DefaultQVHost { get; set; }
        public bool HasQubeVuRights { get; set; }
        public int QubeVuScanMode { get; set; }

        public string CollectionAddress1 { get; set; }
        public string CollectionAddress2 { get; set; }
        public string CollectionAddress3 { get; set; }

        public string CollectionCompany { get; set; }

        public string CollectionPhoneNumber { get; set; }
        public string CollectionPhoneDialCode { get; set; }
        public string CollectionEmail { get; set; }

        public string DeliveryAddress1 { get; set; }
        public string DeliveryAddress2 { get; set; }
        public string DeliveryAddress3 { get; set; }

        public string DeliveryCompany { get; set; }

        public string DeliveryPhoneNumber { get; set; }
        public string DeliveryEmail { get; set; }
        public List<StationaryPackageTypeDTO> StationPackageTypes { get; set; }

        public List<Packaging> Packaging { get; set; }
        /// <summary>
        /// Boolean and bool are the same System.Boolean type, so the mixed spellings in this class
        /// do not change behaviour.
        /// </summary>
        public Boolean ShowStationary { get; set; }

        /// <summary>
        /// These code lists are plain strings, separate from the ServiceDTO lists ExportServices,
        /// ImportServices and FreightServices below.
        /// </summary>
        public List<string> ImportServicesCode { get; set; }

        public List<string> FreightServicesCode { get; set; }
        public List<string> ExportServicesCode { get; set; }
        public AvailableServicesAndRates ObjAvailableServicesAndRates { get; set; }

        public string ServiceCode { get; set; }
        public Boolean IsSequentialRateAllowed { get; set; }

        public Boolean VanillaQuotePreference { get; set; }

        public string MainTabName { get; set; }
        public string SubTabName { get; set; }
        public List<ServiceDTO> ExportServices { get; set; }
        public List<ServiceDTO> ImportServices { get; set; }
        public List<ServiceDTO> FreightServices { get; set; }

        public string Incoterms { get; set; }

        /// <summary>
        /// Not nullable, so an unset collection date is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime CollectionPointDate { get; set; }

        public bool CollectionTailLift { get; set; }

        public bool CollectionHandball { get; set; }

        public bool CollectionNonStackable { get; set; }

        public string DeliveryTimeFrame { get; set; }

        public bool DeliveryTailLift { get; set; }

        public bool DeliveryHandball { get; set; }

        public string GoodsDescription { get; set; }

        public bool IsDangerousGoods { get; set; }

        public bool PersonalShipment { get; set; }
        public bool AddInsurance { get; set; }

        /// <summary>
        /// A decimal that defaults to 0. AddInsurance is a separate flag, and nothing here ties the
        /// two together.
        /// </summary>
        public decimal InsuranceGoodsValue { get; set; }

        public List<string> ContainerSizes { get; set; }
    }
    /// <summary>
    /// One priced service line. Every charge, Vat and Total is a string, so nothing here adds the
    /// parts up, and any arithmetic needs parsing first.
    /// </summary>
    public class QuoteDetailDTO
    {
        public int Id { get; set; }

        public int QuotationId { get; set; }
        public string ServiceName { get; set; }

        public string ServiceTypeName { get; set; }

        public string ServiceIdServiceTypeCode { get; set; }

        public string BasePrice { get; set; }

        public string FuelCharge { get; set; }

        public string InsuranceCharge { get; set; }

        public string ExtAreaSurcharge { get; set; }

        public string ResidentialCharge { get; set; }

        public string AdditionalHandlingSurcharge { get; set; }

        public string AdministrationCharge { get; set; }

        public string LargePackageSurcharge { get; set; }

        public string OvermaxSizeSurcharge { get; set; }

        public string OvermaxWeightSurcharge { get; set; }

        public string ElevatedRiskCharge { get; set; }

        public string AditionalFranchiseMarkup { get; set; }

        public string AditionalFranchiseFuelMarkup { get; set; }

        public string AUInsuranceCharge { get; set; }

        public string ExporterValidationCharge { get; set; }

        public string RestrictedDestinationCharge { get; set; }

        public string PremiumCharge { get; set; }

        public string Vat { get; set; }

        public string Total { get; set; }

        public string Pickup { get; set; }

        public string DeliveryDateTime { get; set; }

        public string PackageType { get; set; }

        public string ServiceSurchargeCode { get; set; }

        public bool IsDeliveryTime { get; set; }

        /// <summary>
        /// Mode is a short, while QuotationDTO.ShipmentMode is an int.
        /// </summary>
        public short Mode { get; set; }

        public string ChargeableWeight { get; set; }

        public string BrexitCharge { get; set; }
    }
    /// <summary>
    /// Weight and dimensions are strings, while the three pallet counts are ints that default to 0.
    /// </summary>
    public class QuotationPackageDetailDTO
    {
        public int Id { get; set; }

        public long QuotationId { get; set; }

        public int ItemNumber { get; set; }

        public string Weight { get; set; }

        public string Length { get; set; }

        public string Breath { get; set; }

        public string Height { get; set; }

        public int QuarterPallet { get; set; }

        public int HalfPallet { get; set; }

        public int FullPallet { get; set; }
    }
    public class QuoteRateExceptionDTO
    {
        public string CarrierName { get; set; }
        public string ErrorMessage { get; set; }
    }
    /// <summary>
    /// Wraps a full QuotationDTO with the template, recipient address and first name needed to send
    /// a quote by mail.
    /// </summary>
    public class SendQuoteMailDTO
    {
        public string ServiceTemplate { get; set; }
        public string SendTo { get; set; }
        public string FirstName { get; set; }
        public QuotationDTO QuotationDTO { get; set; }
    }

}
