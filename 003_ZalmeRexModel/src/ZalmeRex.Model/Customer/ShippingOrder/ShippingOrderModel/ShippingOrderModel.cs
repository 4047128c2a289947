/*
 * Gathers shipping-order state in one object: recipient, customer and import-collection details,
 * shipping and quote detail, the ShippingOrderDTO, billing data in two forms, payment mode and
 * method, the package list, tracking and redirect codes, EEI filing history and the output model.
 * It has no constructor, so every reference starts null, every bool false and every int zero.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common.BillingDetail;
using ZalmeRex.Model.Common.CustomerDetail;
using ZalmeRex.Model.Common.GlobalTypes;
using ZalmeRex.Model.Common.ImportTrackings;
using ZalmeRex.Model.Common.QuoteDetail;
using ZalmeRex.Model.Common.ShippingDetail;
using ZalmeRex.Model.Customer.ShipManager;
using ZalmeRex.Model.Customer.Shared;
using ZalmeRex.Model.EEIFilling;

namespace ZalmeRex.Model.Customer.ShippingOrder.ShippingOrderModel
{
    public class ShippingOrderModel
    {
        #region Public propeties
        public CustomerDetail recipientDetail { get; set; }
        public ShippingDetail shippingDetail { get; set; }
        public CustomerDetail importCollectionDetail { get; set; }
        public int customerId { get; set; }
        public CustomerDetail customerDetail { get; set; }
        public QuoteDetail quoteDetail { get; set; }
        /// <summary>
        /// addlShipmentDetail is typed object and must be cast before use. additionalShipment holds
        /// a typed AdditionalShipmentDTO on its own, and nothing here keeps the two in step.
        /// </summary>
        public object addlShipmentDetail { get; set; }
        public bool fillShippingOrderCustomValue { get; set; }
        public ShippingOrderDTO shippingOrder { get; set; }
        public AdditionalShipmentDTO additionalShipment { get; set; }
        /// <summary>
        /// billingDetail and objBillingDetail have different types, BillingDetail and
        /// BillingDetailDTO, and each is set independently.
        /// </summary>
        public BillingDetail billingDetail { get; set; }
        public BillingDetailDTO objBillingDetail { get; set; }
        public string hostName { get; set; }
        public ImportTrackings objimportTrackings { get; set; }
        public string paymentMethodUsed { get; set; }
        public PaymentMode customerPaymentMode { get; set; }
        public bool isQuickShip { get; set; }
        public string FastwayServiceTypeName { get; set; }

        public EEIfilingHistoryDTO eeiFilingHistory { get; set; }
        public string InsuranceToolTip { get; set; }

        public CachedServiceTypeDTO cachedServiceType { get; set; }
        public string nonStackableWarning { get; set; }
        public string ResponseRedirectPageCode { get; set; }
        public CollectionDeliveryCountryCodeDTO collectionDeliveryCountryCode { get; set; }
        public List<ShipManagerPackageDetail> packageList { get; set; }
        public string currencyCodeISO { get; set; }
        public Shipments ShipmentType { get; set; }
        /// <summary>
        /// SelectedShipmentMode is a plain int, unlike ShipmentType, which uses the Shipments type.
        /// </summary>
        public int SelectedShipmentMode { get; set; }
        public ProductDescriptionDTO productDescription { get; set; }
        public int trackingId { get; set; }
        public bool isCommercialInvoiceNotRequired { get; set; }
        /// <summary>
        /// redirectPageCode and ResponseRedirectPageCode are separate strings that differ only in
        /// name, so each must be set on its own.
        /// </summary>
        public string redirectPageCode { get; set; }
        public ShipmentOutputModel shipmentOutputModel { get; set; }
        public string transactionId { get; set; }
        public bool isObleRoCustomer { get; set; }
        #endregion Public properties
    }
}
