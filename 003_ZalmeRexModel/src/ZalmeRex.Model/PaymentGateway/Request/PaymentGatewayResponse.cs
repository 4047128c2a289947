/*
 * Records one payment gateway exchange: the gateway and customer, the amount and custom
 * transaction id, the raw request and response with their times and URLs, the gateway's
 * transaction id and status, and the outcome with error text. The request and response times are
 * nullable, so either can stay unset.
 */
using System;

namespace ZalmeRex.Model.PaymentGateway.Request
{
    public class PaymentGatewayRequestResponse
    {
        public int Id { get; set; }
        public int GatewayId { get; set; }
        public int GatewayTypeId { get; set; }
        public int CustomerId { get; set; }
        public string CustomTransactionId { get; set; }
        public decimal TransactionAmount { get; set; }
        public string RequestUrl { get; set; }
        public string Request { get; set; }
        public DateTime? RequestDatetime { get; set; }
        public int? PaymentModeId { get; set; }
        public int? ShipmentModeId { get; set; }
        public string PaymentGatewayTransactionId { get; set; }
        public string PaymentStatus { get; set; }
        public string Response { get; set; }
        public DateTime? ResponseDatetime { get; set; }
        public string ReturnUrl { get; set; }
        public string InvoiceNumber { get; set; }
        public bool IsInvoicePayment { get; set; }
        public bool IsSuccess { get; set; }
        public string ErrorMessage { get; set; }
    }
}
