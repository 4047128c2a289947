/*
 * Returns the payment method chosen for a top-up, together with the shared payment request and the
 * gateway-specific payment data.
 */
using ZalmeRex.Model.Customer.Shared;
using GarroLix.Customer.PaymentGateway;

namespace ZalmeRex.Model.NetworkModels
{
    public class TopupPayPalResDTO
    {
        public string PaymentMethodUsed { get; set; }
        public PaymentRequestDTO PaymentRequest { get; set; }
        public PayPalDTO PayPalDTO { get; set; }
    }
}
