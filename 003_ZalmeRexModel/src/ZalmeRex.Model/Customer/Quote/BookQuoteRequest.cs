/*
 * Bundles the inputs for booking a quote: the chosen services and rates, a list of package rows,
 * pallet detail, a shipment mode and a package type. Nothing is initialised, so each member starts
 * null or at its type's default.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.Quote
{
    public class BookQuoteRequest
    {
        public AvailableServicesAndRates AvailableServicesAndRates { get; set; }
        public List<PackageDetailDTO> PackageDetail { get; set; }
        public PalletDetailDTO PalletDetail { get; set; }
        public ShipmentMode ShipmentMode { get; set; }
        public PackageDTO PackageType { get; set; }
    }
}
