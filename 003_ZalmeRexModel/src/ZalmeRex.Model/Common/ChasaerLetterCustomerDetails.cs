/*
 * Pairs a customer id with that customer's email address.
 */
namespace ZalmeRex.Model.Common
{
   public class ChaserLetterCustomerDetails
    {
        public int customerId { get; set; }
        public string emailId { get; set; }

    }
}
