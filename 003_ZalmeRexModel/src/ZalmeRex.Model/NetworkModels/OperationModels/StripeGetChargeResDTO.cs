/*
 * Wraps the charge lookup response from the top-up credit system.
 */
using DortaRen.TopUpCreditSystem;

namespace ZalmeRex.Model.NetworkModels
{
    public class StripeGetChargeResDTO
    {
        public GetChargeResponse ChargeResponse { get; set; }
    }
}
