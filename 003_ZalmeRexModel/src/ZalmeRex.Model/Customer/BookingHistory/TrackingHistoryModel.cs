using System;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    /// <summary>
    /// Class TrackingHistoryModel.
    /// </summary>
    public class TrackingHistoryModel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the master tracking no.
        /// </summary>
        /// <value>The master tracking no.</value>
        public string MasterTrackingNo { get; set; }
        /// <summary>
        /// Gets or sets the carrier.
        /// </summary>
        /// <value>The carrier.</value>
        public string Carrier { get; set; }
        /// <summary>
        /// Gets or sets the origin.
        /// </summary>
        /// <value>The origin.</value>
        public string Origin { get; set; }
        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>The destination.</value>
        public string Destination { get; set; }
        /// <summary>
        /// Gets or sets the type of the service.
        /// </summary>
        /// <value>The type of the service.</value>
        public string ServiceType { get; set; }
        /// <summary>
        /// Gets or sets the bookedin date.
        /// </summary>
        /// <value>The bookedin date.</value>
        public DateTime BookedinDate { get; set; }
        /// <summary>
        /// Gets or sets the type of the package.
        /// </summary>
        /// <value>The type of the package.</value>
        public string PackageType { get; set; }
        /// <summary>
        /// Gets or sets the pieces.
        /// </summary>
        /// <value>The pieces.</value>
        public byte Pieces { get; set; }
        /// <summary>
        /// Gets or sets the total weight.
        /// </summary>
        /// <value>The total weight.</value>
        public decimal TotalWeight { get; set; }
        /// <summary>
        /// Gets or sets the weight unit.
        /// </summary>
        /// <value>The weight unit.</value>
        public Nullable<int> WeightUnit { get; set; }
        /// <summary>
        /// Gets or sets the total dim weight.
        /// </summary>
        /// <value>The total dim weight.</value>
        public decimal TotalDimWeight { get; set; }
        /// <summary>
        /// Gets or sets the scheduled.
        /// </summary>
        /// <value>The scheduled.</value>
        public string Scheduled { get; set; }
        /// <summary>
        /// Gets or sets the quoted base.
        /// </summary>
        /// <value>The quoted base.</value>
        public decimal QuotedBase { get; set; }
        /// <summary>
        /// Gets or sets the quoted fuel.
        /// </summary>
        /// <value>The quoted fuel.</value>
        public decimal QuotedFuel { get; set; }
        /// <summary>
        /// Gets or sets the quoted vat.
        /// </summary>
        /// <value>The quoted vat.</value>
        public decimal QuotedVat { get; set; }
        /// <summary>
        /// Gets or sets the quoted total.
        /// </summary>
        /// <value>The quoted total.</value>
        public decimal QuotedTotal { get; set; }
        /// <summary>
        /// Gets or sets the quoted insurance.
        /// </summary>
        /// <value>The quoted insurance.</value>
        public decimal QuotedInsurance { get; set; }
        /// <summary>
        /// Gets or sets the quoted additionalhandlingsurcharge.
        /// </summary>
        /// <value>The quoted additionalhandlingsurcharge.</value>
        public decimal QuotedAdditionalhandlingsurcharge { get; set; }
        /// <summary>
        /// Gets or sets the quoted administrationcharge.
        /// </summary>
        /// <value>The quoted administrationcharge.</value>
        public decimal QuotedAdministrationcharge { get; set; }
        /// <summary>
        /// Gets or sets the quoted reseller markup percentage.
        /// </summary>
        /// <value>The quoted reseller markup percentage.</value>
        public decimal QuotedResellerMarkupPercentage { get; set; }
        /// <summary>
        /// Gets or sets the quoted reseller markup.
        /// </summary>
        /// <value>The quoted reseller markup.</value>
        public decimal QuotedResellerMarkup { get; set; }
        /// <summary>
        /// Gets or sets the additional margin.
        /// </summary>
        /// <value>The additional margin.</value>
        public decimal AdditionalMargin { get; set; }
        /// <summary>
        /// Gets or sets the additional fuel margin.
        /// </summary>
        /// <value>The additional fuel margin.</value>
        public decimal AdditionalFuelMargin { get; set; }
        /// <summary>
        /// Gets or sets the insurance.
        /// </summary>
        /// <value>The insurance.</value>
        public string Insurance { get; set; }
        /// <summary>
        /// Gets or sets the shipper company.
        /// </summary>
        /// <value>The shipper company.</value>
        public string ShipperCompany { get; set; }
        /// <summary>
        /// Gets or sets the shipper contact.
        /// </summary>
        /// <value>The shipper contact.</value>
        public string ShipperContact { get; set; }
        /// <summary>
        /// Gets or sets the shipper vat no.
        /// </summary>
        /// <value>The shipper vat no.</value>
        public string ShipperVatNo { get; set; }
        /// <summary>
        /// Gets or sets the terms of trade.
        /// </summary>
        /// <value>The terms of trade.</value>
        public string TermsOfTrade { get; set; }
        /// <summary>
        /// Gets or sets the destination country.
        /// </summary>
        /// <value>The destination country.</value>
        public string DestinationCountry { get; set; }
        /// <summary>
        /// Gets or sets the receiver company.
        /// </summary>
        /// <value>The receiver company.</value>
        public string ReceiverCompany { get; set; }
        /// <summary>
        /// Gets or sets the receiver contact.
        /// </summary>
        /// <value>The receiver contact.</value>
        public string ReceiverContact { get; set; }
        /// <summary>
        /// Gets or sets the receiver vat no.
        /// </summary>
        /// <value>The receiver vat no.</value>
        public string ReceiverVatNo { get; set; }
        /// <summary>
        /// Gets or sets the shipment contents.
        /// </summary>
        /// <value>The shipment contents.</value>
        public string ShipmentContents { get; set; }
        /// <summary>
        /// Gets or sets the reason for export.
        /// </summary>
        /// <value>The reason for export.</value>
        public string ReasonForExport { get; set; }
        /// <summary>
        /// Gets or sets the wo ref.
        /// </summary>
        /// <value>The wo ref.</value>
        public string WORef { get; set; }
        /// <summary>
        /// Gets or sets the currency sign.
        /// </summary>
        /// <value>The currency sign.</value>
        public string CurrencySign { get; set; }
        /// <summary>
        /// Gets or sets the payment transaction identifier.
        /// </summary>
        /// <value>The payment transaction identifier.</value>
        public string PaymentTransactionId { get; set; }
        /// <summary>
        /// Gets or sets the service identifier.
        /// </summary>
        /// <value>The service identifier.</value>
        public Nullable<int> ServiceId { get; set; }
        /// <summary>
        /// Gets or sets the import tracking identifier.
        /// </summary>
        /// <value>The import tracking identifier.</value>
        public Nullable<int> ImportTrackingId { get; set; }
        /// <summary>
        /// Gets or sets the origin email.
        /// </summary>
        /// <value>The origin email.</value>
        public string OriginEmail { get; set; }
        /// <summary>
        /// Gets or sets the origin phone.
        /// </summary>
        /// <value>The origin phone.</value>
        public string OriginPhone { get; set; }
        /// <summary>
        /// Gets or sets the dest email.
        /// </summary>
        /// <value>The dest email.</value>
        public string DestEmail { get; set; }
        /// <summary>
        /// Gets or sets the dest phone.
        /// </summary>
        /// <value>The dest phone.</value>
        public string DestPhone { get; set; }
        /// <summary>
        /// Gets or sets the quoted extareasurcharge.
        /// </summary>
        /// <value>The quoted extareasurcharge.</value>
        public decimal QuotedExtareasurcharge { get; set; }
        /// <summary>
        /// Gets or sets the quoted extarea fuel surcharge.
        /// </summary>
        /// <value>The quoted extarea fuel surcharge.</value>
        public decimal QuotedExtareaFuelSurcharge { get; set; }
        /// <summary>
        /// Gets or sets the payment method used.
        /// </summary>
        /// <value>The payment method used.</value>
        public string PaymentMethodUsed { get; set; }
        /// <summary>
        /// Gets or sets the payment mode.
        /// </summary>
        /// <value>The payment mode.</value>
        public string PaymentMode { get; set; }
        /// <summary>
        /// Gets or sets the quoted residential charge.
        /// </summary>
        /// <value>The quoted residential charge.</value>
        public decimal QuotedResidentialCharge { get; set; }
        /// <summary>
        /// Gets or sets the quoted residential fuel surcharge.
        /// </summary>
        /// <value>The quoted residential fuel surcharge.</value>
        public decimal QuotedResidentialFuelSurcharge { get; set; }
        /// <summary>
        /// Gets or sets the quoted markup.
        /// </summary>
        /// <value>The quoted markup.</value>
        public decimal QuotedMarkup { get; set; }
        /// <summary>
        /// Gets or sets the shipment status.
        /// </summary>
        /// <value>The shipment status.</value>
        public string ShipmentStatus { get; set; }
        /// <summary>
        /// Gets or sets the quoted largepackagesurcharge.
        /// </summary>
        /// <value>The quoted largepackagesurcharge.</value>
        public decimal QuotedLargepackagesurcharge { get; set; }
        /// <summary>
        /// Gets or sets the size of the quoted overmax.
        /// </summary>
        /// <value>The size of the quoted overmax.</value>
        public decimal QuotedOvermaxSize { get; set; }
        /// <summary>
        /// Gets or sets the quoted Overmaxweight.
        /// </summary>
        /// <value>The quoted Overmaxweight.</value>
        public decimal QuotedOvermaxWeight { get; set; }
        /// <summary>
        /// Gets or sets the quoted elevated risk.
        /// </summary>
        /// <value>The quoted elevated risk.</value>
        public decimal QuotedElevatedRisk { get; set; }
        /// <summary>
        /// Gets or sets the quoted exporter validation.
        /// </summary>
        /// <value>The quoted exporter validation.</value>
        public decimal QuotedExporterValidation { get; set; }
        /// <summary>
        /// Gets or sets the quoted restricted destination.
        /// </summary>
        /// <value>The quoted restricted destination.</value>
        public decimal QuotedRestrictedDestination { get; set; }
        /// <summary>
        /// Gets or sets the origin country.
        /// </summary>
        /// <value>The origin country.</value>
        public string OriginCountry { get; set; }
        /// <summary>
        /// Gets or sets the quoted large package fuel surcharge.
        /// </summary>
        /// <value>The quoted large package fuel surcharge.</value>
        public decimal QuotedLargePackageFuelSurcharge { get; set; }
        /// <summary>
        /// Gets or sets the quoted premium timed charge.
        /// </summary>
        /// <value>The quoted premium timed charge.</value>
        public decimal QuotedPremiumTimedCharge { get; set; }
        /// <summary>
        /// Gets or sets the delivery date.
        /// </summary>
        /// <value>The delivery date.</value>
        public string DeliveryDate { get; set; }
        /// <summary>
        /// Gets or sets the dimension.
        /// </summary>
        /// <value>The dimension.</value>
        public string Dimension { get; set; }
        /// <summary>
        /// Gets or sets the shipment reference.
        /// </summary>
        /// <value>The shipment reference.</value>
        public string ShipmentReference { get; set; }
        /// <summary>
        /// Gets or sets the quoted misc.
        /// </summary>
        /// <value>The quoted misc.</value>
        public decimal QuotedMisc { get; set; }
        /// <summary>
        /// Gets or sets the reason for export other.
        /// </summary>
        /// <value>The reason for export other.</value>
        public string ReasonForExportOther { get; set; }
        /// <summary>
        /// Gets or sets to address.
        /// </summary>
        /// <value>To address.</value>
        public ShippingAddressDTO SoldToAddress { get; set; }
        /// <summary>
        /// Gets or sets the origin address city.
        /// </summary>
        /// <value>The origin address city.</value>
        public string OriginAddressCity { get; set; }
        /// <summary>
        /// Gets or sets the origin address postal code.
        /// </summary>
        /// <value>The origin address postal code.</value>
        public string OriginAddressPostalCode { get; set; }
        /// <summary>
        /// Gets or sets the origin address country.
        /// </summary>
        /// <value>The origin address country.</value>
        public string OriginAddressCountry { get; set; }
        /// <summary>
        /// Gets or sets the origin address phone.
        /// </summary>
        /// <value>The origin address phone.</value>
        public string OriginAddressPhone { get; set; }
        /// <summary>
        /// Gets or sets the origin address email.
        /// </summary>
        /// <value>The origin address email.</value>
        public string OriginAddressEmail { get; set; }
        /// <summary>
        /// Gets or sets the origin address vat no.
        /// </summary>
        /// <value>The origin address vat no.</value>
        public string OriginAddressVatNo { get; set; }
        /// <summary>
        /// Gets or sets the destination city.
        /// </summary>
        /// <value>The destination city.</value>
        public string DestinationCity { get; set; }
        /// <summary>
        /// Gets or sets the destination postal code.
        /// </summary>
        /// <value>The destination postal code.</value>
        public string DestinationPostalCode { get; set; }
        /// <summary>
        /// Gets or sets the other charges.
        /// </summary>
        /// <value>The other charges.</value>
        public double OtherCharges { get; set; }
        /// <summary>
        /// Gets or sets the total invoice amount.
        /// </summary>
        /// <value>The total invoice amount.</value>
        public double TotalInvoiceAmount { get; set; }
    }
}
