/*
 * Describes one service quote for a shipment: id, service and service type names, service code, an
 * amount together with the amount without VAT and the VAT amount, an express flag, pickup and
 * delivery dates and times as text, and the full QuoteDetail. Error and ErrorMessage mark a quote
 * that failed. ShipManagerShipmentInfoDTO starts with an instance whose Error is true.
 */
using ZalmeRex.Model.Common.QuoteDetail;

namespace ZalmeRex.Model.Customer.ShipManager
{
    public class ShipManagerQuotationDTO
    {
        public string Id { get; set; }
        public string ServiceName { get; set; }
        public string ServiceTypeName { get; set; }
        public decimal Amount { get; set; }
        public bool Error { get; set; }
        public string ErrorMessage { get; set; }
        public QuoteDetail QuoteDetail { get; set; }
        public string PackageTypeDescription { get; set; }
        public string ServiceCode { get; set; }
        public bool IsExpress { get; set; }
        public string PickUpDate { get; set; }
        public string PickUpTime { get; set; }
        public string DeliveryDate { get; set; }
        public string DeliveryTime { get; set; }
        public decimal AmountWithoutVAT { get; set; }
        public decimal VATAmount { get; set; }
    }
}
