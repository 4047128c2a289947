/*
 * Gathers the data used to load the ship manager: unprocessed shipments, a default shipment,
 * collection and delivery addresses, lookup lists, the customer, shipment counts, units, currency
 * and service options. The constructor reads the shared GlobalSettings.RegionDetail to choose the
 * units and the currency symbol. Only CurrencyList is created; every other list and object
 * reference starts null.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShipManager
{
    public class ShipManagerLoadInfoDTO
    {
        public ShipManagerLoadInfoDTO()
        {
            // Stores the unit enum names as strings. IsMetric true gives "CM" and "KG". When
            // RegionDetail is null the metric test is false, so a new instance gets "IN" and "LB".
            DimensionUnit = System.Convert.ToString(GlobalSettings.RegionDetail != null && GlobalSettings.RegionDetail.IsMetric ? DimensionUnits.CM : DimensionUnits.IN);
            WeightUnit = System.Convert.ToString(GlobalSettings.RegionDetail != null && GlobalSettings.RegionDetail.IsMetric ? WeightUnits.KG : WeightUnits.LB);
            // When RegionDetail is null the symbol is empty text rather than null.
            CurrencySymbol = GlobalSettings.RegionDetail != null ? GlobalSettings.RegionDetail.CurrencySymbol : "";
            // Only this list is created here; UnprocessedShipments, CountryList, StateList,
            // AllowedServiceList and the other references stay null until they are assigned.
            CurrencyList = new List<ShipManagerCurencyItem>();
        }

        public List<ShipManagerShipmentInfoDTO> UnprocessedShipments { get; set; }       
        public ShipManagerShipmentInfoDTO DefaultShipmentInfo { get; set; }
        public ShippingAddressDTO CollectionAddress { get; set; }
        public ShippingAddressDTO DeliveryAddress { get; set; }
        public List<CountryDTO> CountryList { get; set; }
        public List<StatesDTO> StateList { get; set; }
        public List<ShipManagerCurencyItem> CurrencyList { get; set; }
        public bool CanChangeCurrency { get; set; }
        public bool IsCommercialInvoiceRequired { get; set; }
        public CustomerDTO Customer { get; set; }
        public int TotalShipmentCount { get; set; }
        public int TodaysShipmentCount { get; set; }
        public bool CustomerValidForShipment { get; set; }
        public string DimensionUnit { get; set; }
        public string WeightUnit { get; set; }
        public string CurrencySymbol { get; set; }
        public List<ListItemDTO> AllowedServiceList { get; set; }
        public QuoteOption SelectedQuoteOption { get; set; }
        public int SelectedServiceIdForQuotation { get; set; }
        public ShipManagerCollectionDTO CollectionInfo { get; set; }
        public bool DisplayShipmentChargesOnCommInvoice { get; set; }
        public bool IsWarrantyCustomer { get; set; }
        public string AuthenticationToken { get; set; }
        public bool IsMailPacketsRights { get; set; }
    }
}
