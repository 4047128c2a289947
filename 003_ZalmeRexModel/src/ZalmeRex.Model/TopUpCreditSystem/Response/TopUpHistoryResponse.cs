/*
 * Response for top-up history that holds only the customer id.
 */
namespace DortaRen.TopUpCreditSystem.Response
{
    public class TopUpHistoryResponse
    {
        public int CustomerId { get; set; }
    }
}
