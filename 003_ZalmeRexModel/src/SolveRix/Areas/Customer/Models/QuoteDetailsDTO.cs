/*
 * Holds the charge breakdown of a shipping quote for display. Each charge is a decimal with a
 * Display label and a currency DisplayFormat. ASP.NET MVC helpers such as LabelFor and DisplayFor
 * therefore render the label text and the value with the current culture's currency symbol. The
 * class does no arithmetic: PriceValue, labelled Total Price, is set by the caller and is not
 * summed from the other fields.
 */
using System.ComponentModel.DataAnnotations;
using ZalmeRex.Model.Common;

namespace SolveRix.Areas.Customer.Models
{
    public class QuoteDetailsDTO
    {
        /// <summary>
        /// {0:C} applies when a value is rendered through display templates. ApplyFormatInEditMode
        /// is not set, so editors show the raw number. An unset charge is 0 and displays as a zero
        /// amount in currency form.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Base Charge:")]
        public decimal BaseChargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Fuel Charge:")]
        public decimal FuelChargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]       
        [Display(Name = "Vat Charge:")]
        public decimal VatChargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Insurance Charge:")]
        public decimal InsuranceValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Extended Area Surcharge:")]
        public decimal ExtAreaSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Residential Charge:")]
        public decimal ResidentialChargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Additional Handling Surcharge:")]
        public decimal AdditionalHandlingSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Large Package Surcharge:")]
        public decimal LargePackageSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Over Size Surcharge:")]
        public decimal OverMaxSizeSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Over Wt. Surcharge:")]
        public decimal OverMaxWeightSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Exporter Validation:")]
        public decimal ExporterValidationSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Elevated Risk:")]
        public decimal ElevatedRiskSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Restricted Destination:")]
        public decimal RestrictedDestinationSurchargeValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Administration Charges:")]
        public decimal AdministrationChargesValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Total Price:")]
        public decimal PriceValue { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Name = "Premium Charge:")]
        public decimal PremiumChargeValue { get; set; }


        /// <summary>
        /// The Display name here is a full sentence, so a label helper for Description shows that
        /// notice text rather than a field caption.
        /// </summary>
        [Display(Name = "Additional Charges may apply.")]
        public string Description { get; set; }


        /// <summary>
        /// This is non-nullable, so an unset quote holds the enum's zero value.
        /// </summary>
        public ZalmeRex.Model.Common.GlobalTypes.ShipmentMode ShipmentMode { get; set; }
    }
}
