/*
 * Holds one reseller group's pricing settings: a name, the owning reseller id, and one markup
 * value per carrier service. These cover services such as DHL, FedEx, TNT, UPS, Palletways,
 * Pallex, DPD, Yodel, interlink and dxfreight, plus UPS import services. Each service has its own
 * property, so adding a service means adding a property.
 */
namespace ZalmeRex.Model
{
    public class ResellerGroupDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public int ResellerId { get; set; }
        /// <summary>
        /// Most markups are non-nullable decimals that default to zero, so an unset markup cannot
        /// be told apart from a zero one.
        /// </summary>
        public decimal DHLExpressWorldwideMarkup { get; set; }
        public decimal DHLEconomySelectMarkup { get; set; }
        public decimal DHLDomesticExpressMarkup { get; set; }
        public decimal DHLDomesticExpress9Markup { get; set; }
        public decimal DHLDomesticExpress12Markup { get; set; }
        public decimal DHLExpress9Markup { get; set; }
        public decimal DHLExpress12Markup { get; set; }
        public decimal FedexMarkup { get; set; }
        public decimal TntMarkup { get; set; }
        public decimal Tnt_domesticMarkup { get; set; }
        public decimal Ups_standardMarkup { get; set; }
        public decimal Ups_standardBoxMarkup { get; set; }
        public decimal Ups_standardBoxTBMarkup { get; set; }
        public decimal UpsExpressSaver_domesticMarkup { get; set; }
        public decimal UpsExpressSaver_internationalMarkup { get; set; }
        public decimal UpsExpressDomesticMarkup { get; set; }
        public decimal UpsExpressInternationalMarkup { get; set; }
        public decimal UpsExpressPlusMarkup { get; set; }
        public decimal Ups_expeditedMarkup { get; set; }
        /// <summary>
        /// HidePrice, IsMinmarkupApplicable and IsPremiumMarkupTicked are nullable, so each has
        /// three states: true, false and unset.
        /// </summary>
        public bool? HidePrice { get; set; }
        public decimal UpsStandardForUkMarkup { get; set; }
        public decimal PalletwaysNextdayMarkup { get; set; }
        public decimal PalletwaysEconomyMarkup { get; set; }
        public decimal DpdClassic { get; set; }
        /// <summary>
        /// Only the two Palletways Europe values are nullable decimals, so they alone can be left
        /// unset. Treat null separately from zero.
        /// </summary>
        public decimal? PalletwaysEuropePremiumMarkup { get; set; }
        public decimal? PalletwaysEuropeEconomyMarkup { get; set; }
        public decimal YodelMarkup { get; set; }
        public decimal PallexNextdayMarkup { get; set; }
        public decimal PallexEconomyMarkup { get; set; }
        public decimal DpdUk { get; set; }
        public decimal upsImportExpressSaverMarkup { get; set; }
        public decimal upsImportStandardMarkup { get; set; }
        public decimal upsImportStandardTBMarkup { get; set; }
        public decimal upsImportExpressMarkup { get; set; }
        public decimal interlinkClassic { get; set; }
        public decimal interlinkUk { get; set; }
        public decimal dxfreightMarkup { get; set; }
        public bool? IsMinmarkupApplicable { get; set; }
        public bool? IsPremiumMarkupTicked { get; set; }
        public decimal UpsImportExpressPlusMarkup { get; set; }
        public decimal UpsImport3DaySelectMarkup { get; set; }
        public decimal UpsImportExpeditedMarkup { get; set; }
        public decimal UpsFreightConsolidatedMarkup { get; set; }
        public decimal UpsFreightDirectMarkup { get; set; }
    }
}
