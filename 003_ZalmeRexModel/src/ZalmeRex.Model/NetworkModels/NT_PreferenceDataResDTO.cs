/*
 * Returns everything the preference screen needs in one response. That is the saved preference
 * plus lookup lists for countries, states, carriers, services, packages and their import
 * counterparts, payors, startup pages, package descriptions, batch files, currencies, collection
 * options, plugins and enhanced cover options. Each JsonProperty name fixes the JSON key. The C#
 * names can change freely, but the keys must match what the other side sends or reads.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ZalmeRex.Model.Common.UserPanelPages;
using ZalmeRex.Model.Customer.BatchShipmentFile;
using ZalmeRex.Model.Customer.Shared;
using GarroLix.Customer.Preference;

namespace ZalmeRex.Model.NetworkModels
{
    public class PreferenceDataResDTO
    {
        /// <summary>
        /// Countries and CountryList are two separate lists under different keys. Filling one does
        /// not fill the other.
        /// </summary>
        [JsonProperty(PropertyName = "lstDtoCountry")]
        public List<CountryDTO> Countries { get; set; }

        [JsonProperty(PropertyName = "preferenceDTO")]
        public PreferenceDTO Preference { get; set; }

        [JsonProperty(PropertyName = "lstCarrier")]
        public List<ServiceDTO> Carriers { get; set; }

        [JsonProperty(PropertyName = "lstService")]
        public List<ServiceTypeDTO> Services { get; set; }

        [JsonProperty(PropertyName = "lstPackage")]
        public List<PackageTypeDTO> Packages { get; set; }

        /// <summary>
        /// The import lists mirror the carrier, service and package lists, each under its own key.
        /// </summary>
        [JsonProperty(PropertyName = "lstCarrierImport")]
        public List<ServiceDTO> ImportCarriers { get; set; }

        [JsonProperty(PropertyName = "lstServiceImport")]
        public List<ServiceTypeDTO> ImportServices { get; set; }

        [JsonProperty(PropertyName = "lstPackageImport")]
        public List<PackageTypeDTO> ImportPackages { get; set; }

        [JsonProperty(PropertyName = "lstTransportation")]
        public List<TransportationPayorDTO> Transportations { get; set; }

        [JsonProperty(PropertyName = "lstStates")]
        public List<StatesDTO> States { get; set; }

        [JsonProperty(PropertyName = "DefaultStartupPage")]
        public List<UserPanelPages> DefaultStartupPages { get; set; }

        [JsonProperty(PropertyName = "lstPackageDescription")]
        public List<PackageDescriptionDTO> PackageDescriptions { get; set; }

        [JsonProperty(PropertyName = "lstBatchFiles")]
        public List<BatchFileInfoDTO> BatchFiles { get; set; }

        [JsonProperty(PropertyName = "countryList")]
        public List<CountryDTO> CountryList { get; set; }

        [JsonProperty(PropertyName = "lstCurrency")]
        public List<string> Currencies { get; set; }

        [JsonProperty(PropertyName = "collectionOptionList")]
        public List<CollectionOptionsDTO> CollectionOptions { get; set; }

        [JsonProperty(PropertyName = "isFranchiseCustomer")]
        public bool IsFranchiseCustomer { get; set; }

        /// <summary>
        /// Fully qualified because the plugin type comes from GarroLix.Customer.Shared, a namespace
        /// not imported above.
        /// </summary>
        [JsonProperty(PropertyName = "customerPluginList")]
        public List<GarroLix.Customer.Shared.CustomerPluginDTO> CustomerPlugins { get; set; }

        /// <summary>
        /// Maps a string key to that key's enhanced cover options.
        /// </summary>
        [JsonProperty(PropertyName = "EnhancedCoverList")]
        public Dictionary<string, ICollection<EnhanceCoverDTO>> EnhancedCovers { get; set; }


    }
}
