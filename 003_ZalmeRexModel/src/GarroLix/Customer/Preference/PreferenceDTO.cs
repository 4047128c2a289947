/*
 * Holds one customer's shipping preferences: sender address, service, collection, notification,
 * printing, plugin and quoting settings. The Members region stores these mostly as raw strings,
 * flags and numbers. The Business Logic region adds resolved objects and lists, such as carrier,
 * service and package objects and the ready and close time lists, next to the codes they sit
 * beside. Nothing in the class fills one group from the other or keeps them in step, so whoever
 * loads or saves an instance must set both. ServiceLabelTypeDTO and LabelTypeDTO describe the
 * per-carrier label printing choices held in PrintingPreference.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Customer.Shared;

namespace GarroLix.Customer.Preference
{
    public class PreferenceDTO
    {
        /// <summary>
        /// The constructor sets nothing, so every list and object member starts null and every bool
        /// starts false. Code that reads FilteredServices, PackageDetail, PrintingPreference or the
        /// time lists must handle null.
        /// </summary>
        public PreferenceDTO()
        { }

        #region Members

        public int Id { get; set; }
        public int CustomerId { get; set; }

        // Sender Detail 
        public string Name { get; set; }
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Residential is a plain bool, so an unset preference reads as false rather than unknown.
        /// </summary>
        public bool Residential { get; set; }
        public string Address3 { get; set; }
        public string PhoneDialCode { get; set; }
        public string Reference { get; set; }
        public string CountryCode { get; set; }

        public string StateCode { get; set; }
        public string MeterNumber { get; set; }
        public string ApiUrl { get; set; }

        public bool SaveToAddresBook { get; set; }
        public bool SavePackageDescription { get; set; }

        // Service Detail 
        public int NumberOfPackage { get; set; }
        public string TransportationPayorType { get; set; }
        public string TransportationAcNo { get; set; }

        // Collection Detail 
        public string CollectionSchedule { get; set; }
        public string LocationPickUp { get; set; }
        public string LocationDescription { get; set; }

        // Notificatin Email 
        public bool ShipmentNotification { get; set; }
        public bool DeliveryNotification { get; set; }
        public bool ExceptionNotification { get; set; }

        public bool CommercialInvoiceRequired { get; set; }
        public bool ShipmentChargesOnCommercialInvoice { get; set; }

        //preferences
        public string ThermalPrinterName { get; set; }
        public bool ThermalPrintPreference { get; set; }
        public string DefaultStartUpPagePreference { get; set; }
        public bool AlwaysFillPkgDtlFromPreferences { get; set; }

        public bool PluginResidential { get; set; }
        public string AdditionalCostPluginPreference { get; set; }
        /// <summary>
        /// This is declared as a string like the other plugin preferences, so callers parse it if
        /// they need a number.
        /// </summary>
        public string AdditionalCostPluginPreferenceInt { get; set; }
        public string DomCartTotalPluginPreference { get; set; }
        public string DomCourierPricePluginPreference { get; set; }
        public string IntCartTotalPluginPreference { get; set; }
        public string CourierPricePluginPreference { get; set; }

        // dropdown preference
        public string CarrierType { get; set; }
        public string ServiceType { get; set; }
        public string PackageType { get; set; }

        public string CarrierTypeImport { get; set; }
        public string ServiceTypeImport { get; set; }
        public string PackageTypeImport { get; set; }


        public int PkgCount { get; set; }

        public string EnhancedCoverPackagePreference { get; set; }
        public string EnhancedCoverPluginPreference { get; set; }
        /// <summary>
        /// Ready and close times are kept as strings here and again as ListItemDTO values and lists
        /// further down; each copy is set on its own.
        /// </summary>
        public string ReadyTimePreference { get; set; }
        public string CloseTimePreference { get; set; }

        public string CollectionScheduledCarrierCodes { get; set; }

        public string CSVPreference { get; set; }
        #endregion

        #region Business Logic Members

        // associated objects
        public IList<ServiceDTO> FilteredServices { get; set; }

        public ListItemDTO ReadyTime { get; set; }
        public ListItemDTO CloseTime { get; set; }

        public PickupLocationDTO PickupLocation { get; set; }
        public DefaultStartUpPageDTO DefaultStartUpPage { get; set; }
        public NumberOfPackageListDTO NumberOfPackageList { get; set; }
        public EnhanceCoverDTO EnhanceCoverPackage { get; set; }
        public EnhanceCoverDTO EnhanceCoverPlugin { get; set; }

        public ServiceTypeDTO Service { get; set; }
        public TransportationPayorDTO TransportationPayor { get; set; }
        public PackageTypeDTO Package { get; set; }
        public ServiceDTO Carrier { get; set; }

        public ServiceTypeDTO ServiceImport { get; set; }
        public PackageTypeDTO PackageImport { get; set; }
        public ServiceDTO CarrierImport { get; set; }

        // associated list
        public List<PackageDetailDTO> PackageDetail { get; set; }
        public List<ServiceLabelTypeDTO> PrintingPreference { get; set; }

        // associated objects
        public StatesDTO State { get; set; }
        public CountryDTO Country { get; set; }

        //WebPreference
        public bool IsLogoUploaded { get; set; }
        public string InsuranceToolTip { get; set; }

        public string QuickShipCollectionAddress { get; set; }        
        public string QuickShipCollectionRecipientId { get; set; }

        public string LogoPath { get; set; }
        public List<EnumItemDTO> WeightUnits { get; set; }
        /// <summary>
        /// WeightUnit and DimensionUnit are non-nullable enums, so an unset instance holds each
        /// enum's zero value rather than null.
        /// </summary>
        public GlobalTypes.WeightUnits WeightUnit { get; set; }
        public GlobalTypes.DimensionUnits DimensionUnit { get; set; }
        public int BatchFileId { get; set; }
        public string DefaultQVHost { get; set; }
        public bool HasQubeVuRights { get; set; }
        public int QubeVuScanMode { get; set; }
        public CountryDTO QuoteDefaultDelieveryCountry { get; set; }
        public List<ListItemDTO> ReadyTimeList { get; set; }
        public List<ListItemDTO> CloseTimeList { get; set; }
        public bool AuotQuotationSave { get; set; }

        public bool QuoteCollectionResidential { get; set; }
        public bool QuoteDeliveryResidential { get; set; }
        public string Currency { get; set; }
        public string SenderVATNumber { get; set; }
        public string SenderEORINumber { get; set; }

        public bool AcceptZalmeRexTerms { get; set; }
        public bool AcceptCarrierTerms { get; set; }
        public bool ShowPostCodeAnyWhere { get; set; }
        public bool OrderQuoteByTimed { get; set; }
        public bool ShowVanillaQuote { get; set; }
        public bool DataScrambled { get; set; }
        /// <summary>
        /// This is a double rather than an int, so a fractional day count is carried as is.
        /// </summary>
        public double RemainingDaysCountsForDataDeletion { get; set; }
        public string AdditionalCostDomUnitPreference { get; set; }
        public string AdditionalCostIntUnitPreference { get; set; }

        public bool IsWarrantyEnabled { get; set; }
        public string ProfilePicturePath { get; set; }

        public string PreSignedProfilePicturePath { get; set; }
        #endregion
    }

    /// <summary>
    /// Holds one carrier's label setting: the choices on offer, the one picked and a printer name.
    /// Nothing here checks that SelectedType is one of AvailableLabelTypes, and both are null until
    /// set.
    /// </summary>
    public class ServiceLabelTypeDTO
    {
        public int CustomersLabelPreferenceId { get; set; }
        public string Carrier { get; set; }
        public int ServiceLabelTypeId { get; set; }
        public List<LabelTypeDTO> AvailableLabelTypes { get; set; }
        public LabelTypeDTO SelectedType { get; set; }
        public string PrinterName { get; set; }
        public bool HideRecord { get; set; }
    }

    /// <summary>
    /// Extends ListItemDTO with one flag, so it can be passed wherever a ListItemDTO is expected
    /// while still carrying DisplayPrinterTextBox.
    /// </summary>
    public class LabelTypeDTO : ListItemDTO
    {
        public bool DisplayPrinterTextBox { get; set; }
    }
}
