/*
 * Holds payment figures as decimals (net, remaining and wallet money), a transaction message, and
 * flags for prepay, ship visibility, ship disabling and mixed payment mode, with no logic.
 */
namespace ZalmeRex.Model.Customer.PaymentGateway
{
    public class PaymentDetailDTO
    {
        public decimal netPayment { get; set; }
        public bool isPrePay { get; set; }
        public decimal remainingPayment { get; set; }
        public string transactionMessage { get; set; }
        public bool isShipVisible { get; set; }
        public bool isShipDisable { get; set; }
        public decimal walletMoney { get; set; }

        #region Multi Payment

        public bool isMixMode { get; set; }

        #endregion
    }
}
