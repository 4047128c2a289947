/*
 * Holds the starting data for a quick quote and its priced result. QuickQuoteInitialize bundles a
 * starting QuotationDTO with recipient, country and package lists. QuickQuotePrice returns
 * available rates next to per-carrier errors.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common.AvailableServicesAndRates;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.Customer.ShippingOrder;

namespace ZalmeRex.Model.Customer.Quote
{
    public class QuickQuoteInitialize
    {
        public bool ShowPostcodeFinder { get; set; }
        public bool OrderByTimed { get; set; }

        public QuotationDTO QuoteVM { get; set; }

        public List<QuotationRecipientDTO> Recipients { get; set; }

        public PackageShipmentDetailDTO PackageShipmentDetail { get; set; }

        public IList<CountryDTO> Countries { get; set; }

        public IList<CountryDTO> CountryPalletways { get; set; }

        public List<QuotationRecipientDTO> RecipientPalletways { get; set; }

        public string ParcelKingCarrierNameForQuickQuote { get; set; }

        public bool IsWarrantyEnabled { get; set; }
    }
    public class QuickQuotePrice
    {
        public IList<AvailableServicesAndRates> ServiceRateList { get; set; }
        /// <summary>
        /// Each entry pairs a carrier name with an error message. This list can be non-empty while
        /// ServiceRateList is also filled.
        /// </summary>
        public List<QuoteRateExceptionDTO> ErrMsgs { get; set; }
    }
}
