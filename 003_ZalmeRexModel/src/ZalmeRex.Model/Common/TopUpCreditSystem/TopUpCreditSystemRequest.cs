namespace DortaRen.TopUpCreditSystem
{
   public class TopUpCreditSystemRequest
    {
        /// <summary>
        /// Return code to finding the top up history or reseller/customer callback record
        /// </summary>
        public string ReturnCode { get; set; }
        /// <summary>
        /// Error message in case of error other wise this is null
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Shipment amount before topup
        /// </summary>
        public string ShipmentAmount { get; set; }
    }
}
