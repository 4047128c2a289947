/*
 * Carries a charge code with its type, additional charge and service codes, tied to a
 * classification through charge_classification_code_id.
 */
namespace ZalmeRex.Model.Common
{
   public class ChargeDescriptionCode
    {
        public int id { get; set; }
        public int charge_classification_code_id { get; set; }
        public string code { get; set; }
        public string charge_type { get; set; }
        public string additional_charge_code { get; set; }
        public string service_code { get; set; }
    }
}
