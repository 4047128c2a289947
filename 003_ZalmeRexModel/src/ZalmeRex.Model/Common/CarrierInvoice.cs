/*
 * Holds one carrier invoice shipment line as an XML element named row, with every value carried as
 * an XML attribute. The constructor applies each DefaultValue attribute through reflection before
 * any other code touches the object, so IsInvoiced starts true. Properties without a DefaultValue
 * keep the language defaults: 0 for decimals, null for strings and nullable values.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZalmeRex.Model.Common {
    [XmlRoot(ElementName = "row")]
    public class CarrierInvoiceShipmentDetails {
        #region Constructors
        /// <summary>
        /// XmlSerializer calls this parameterless constructor when reading, so the defaults are in
        /// place first and any attributes present in the XML then overwrite them.
        /// </summary>
        public CarrierInvoiceShipmentDetails() {
            LoadDefaults();
        }
        /// <summary>
        /// Walks every public property and its attributes, inherited ones included, and assigns the
        /// value of each DefaultValueAttribute found.
        /// </summary>
        private void LoadDefaults() {
            foreach (var _currentPropertyInfo in this.GetType().GetProperties()) {
                foreach (Attribute _currentAttribute in _currentPropertyInfo.GetCustomAttributes(true)) {
                    if (_currentAttribute is DefaultValueAttribute) {
                        var attribute = (DefaultValueAttribute)_currentAttribute;
                        // Any exception from the assignment is swallowed, so a default that cannot
                        // be set leaves the property at its language default instead of failing
                        // construction.
                        try {
                            if (_currentPropertyInfo.PropertyType.IsArray)
                                _currentPropertyInfo.SetValue(this, null, (object[])attribute.Value);
                            else
                                _currentPropertyInfo.SetValue(this, attribute.Value, null);
                        }
                        catch (Exception) {
                        }
                    }
                }
            }
        }
        #endregion

        #region Attributes
        [XmlAttribute("id")]
        public long Id { get; set; }

        [XmlAttribute("carrier_invoice_id")]
        public long CarrierInvoiceId { get; set; }

        [XmlAttribute("customer_id")]
        public int? CustomerId { get; set; }
        [XmlAttribute("carrier")]
        public string Carrier { get; set; }
        [XmlAttribute("zone")]
        public string Zone { get; set; }
        /// <summary>
        /// The XML attribute name must match the incoming data exactly as spelled here, or the
        /// value is not read.
        /// </summary>
        [XmlAttribute("sevice_type_code")]
        public string SeviceTypeCode { get; set; }
        [XmlAttribute("transaction_date")]
        public DateTime? TransactionDate { get; set; }
        [XmlAttribute("tracking_number")]
        public string TrackingNumber { get; set; }
        [XmlAttribute("shipment_reference_number1")]
        public string ShipmentReferenceNumber1 { get; set; }
        [XmlAttribute("shipment_reference_number2")]
        public string ShipmentReferenceNumber2 { get; set; }
        [XmlAttribute("bill_option_code")]
        public string BillOptionCode { get; set; }
        [XmlAttribute("package_dimensions")]
        public string PackageDimensions { get; set; }
        [XmlAttribute("quantity")]
        public int? Quantity { get; set; }
        [XmlAttribute("charge_category_detail_code")]
        public string ChargeCategoryDetailCode { get; set; }
        /// <summary>
        /// Non-nullable, so a row without this attribute reads as 0 rather than as missing.
        /// </summary>
        [XmlAttribute("actual_weight")]
        public decimal ActualWeight { get; set; }
        [XmlAttribute("actual_weight_unit")]
        public string ActualWeightUnit { get; set; }
        [XmlAttribute("billed_weight")]
        public decimal BilledWeight { get; set; }
        [XmlAttribute("weight_unit")]
        public string WeightUnit { get; set; }
        [XmlAttribute("container_type")]
        public string ContainerType { get; set; }
        [XmlAttribute("billed_base")]
        public decimal BilledBase { get; set; }
        [XmlAttribute("billed_fuel")]
        public decimal BilledFuel { get; set; }
        [XmlAttribute("billed_vat")]
        public decimal BilledVat { get; set; }
        [XmlAttribute("billed_total")]
        public decimal BilledTotal { get; set; }
        [XmlAttribute("percentage_reseller_markup")]
        public decimal PercentageResellerMarkup { get; set; }
        [XmlAttribute("percentage_markup")]
        public decimal PercentageMarkup { get; set; }
        [XmlAttribute("percentage_vat")]
        public decimal PercentageVat { get; set; }
        /// <summary>
        /// XmlSerializer also honours DefaultValue: a true value is left out when writing, and a
        /// row without the attribute stays true from the constructor.
        /// </summary>
        [XmlAttribute("is_invoiced")]
        [DefaultValue(true)]
        public bool IsInvoiced { get; set; }

        [XmlAttribute("shipment_type")]
        [DefaultValue(0)]
        public int ShipmentType { get; set; }
        [XmlAttribute("sk_commission")]
        [DefaultValue(0)]
        public decimal? _sk_commission { get; set; }
        #endregion
    }
}
