/*
 * Carries an Enc string and an error message for an invoice payment.
 */
namespace GarroLix.Invoice
{
    public class InvoicePaymentRequest
    {
        public string ErrorMsg { get; set; }
        public string Enc { get; set; }
    }
}
