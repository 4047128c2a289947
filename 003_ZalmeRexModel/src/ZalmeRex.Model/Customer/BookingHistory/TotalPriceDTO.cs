namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TotalPriceDTO.
    /// </summary>
    public class TotalPriceDTO
    {
        /// <summary>
        /// Gets or sets the total base.
        /// </summary>
        /// <value>The total base.</value>
        public decimal TotalBase { get; set; }
        /// <summary>
        /// Gets or sets the total fuel.
        /// </summary>
        /// <value>The total fuel.</value>
        public decimal TotalFuel { get; set; }

        /// <summary>
        /// Gets or sets the total vat.
        /// </summary>
        /// <value>The total vat.</value>
        public decimal TotalVat { get; set; }

        /// <summary>
        /// Gets or sets the total price.
        /// </summary>
        /// <value>The total price.</value>
        public decimal TotalPrice { get; set; }

        /// <summary>
        /// Gets or sets the total insurance.
        /// </summary>
        /// <value>The total insurance.</value>
        public decimal TotalInsurance { get; set; }

        /// <summary>
        /// Gets or sets the total additional handling.
        /// </summary>
        /// <value>The total additional handling.</value>
        public decimal TotalAdditionalHandling { get; set; }

        /// <summary>
        /// Gets or sets the total administration.
        /// </summary>
        /// <value>The total administration.</value>
        public decimal TotalAdministration { get; set; }

        /// <summary>
        /// Gets or sets the total reseller marckup.
        /// </summary>
        /// <value>The total reseller marckup.</value>
        public decimal TotalResellerMarckup { get; set; }

        /// <summary>
        /// Gets or sets the total ext area.
        /// </summary>
        /// <value>The total ext area.</value>
        public decimal TotalExtArea { get; set; }

        /// <summary>
        /// Gets or sets the toatl ext area fuel.
        /// </summary>
        /// <value>The toatl ext area fuel.</value>
        public decimal ToatlExtAreaFuel { get; set; }

        /// <summary>
        /// Gets or sets the total residential.
        /// </summary>
        /// <value>The total residential.</value>
        public decimal TotalResidential { get; set; }

        /// <summary>
        /// Gets or sets the total residential fuel.
        /// </summary>
        /// <value>The total residential fuel.</value>
        public decimal TotalResidentialFuel { get; set; }

        /// <summary>
        /// Gets or sets the total large package.
        /// </summary>
        /// <value>The total large package.</value>
        public decimal TotalLargePackage { get; set; }

        /// <summary>
        /// Gets or sets the total over maximum weight.
        /// </summary>
        /// <value>The total over maximum weight.</value>
        public decimal TotalOverMaxWeight { get; set; }

        /// <summary>
        /// Gets or sets the total over size.
        /// </summary>
        /// <value>The total over size.</value>
        public decimal TotalOverSize { get; set; }

        /// <summary>
        /// Gets or sets the total larger package fuel.
        /// </summary>
        /// <value>The total larger package fuel.</value>
        public decimal TotalLargerPackageFuel { get; set; }

        /// <summary>
        /// Gets or sets the total elevated risk.
        /// </summary>
        /// <value>The total elevated risk.</value>
        public decimal TotalElevatedRisk { get; set; }

        /// <summary>
        /// Gets or sets the total exporter validation.
        /// </summary>
        /// <value>The total exporter validation.</value>
        public decimal TotalExporterValidation { get; set; }

        /// <summary>
        /// Gets or sets the total restricted destination.
        /// </summary>
        /// <value>The total restricted destination.</value>
        public decimal TotalRestrictedDestination { get; set; }

        /// <summary>
        /// Gets or sets the total premium timed.
        /// </summary>
        /// <value>The total premium timed.</value>
        public decimal TotalPremiumTimed { get; set; }

        /// <summary>
        /// Gets or sets the total misc.
        /// </summary>
        /// <value>The total misc.</value>
        public decimal TotalMisc { get; set; }
    }
}
