/*
 * Id, display name and code for one charge type.
 */
namespace ZalmeRex.Model.Common
{
  public  class ChargeTypeMasterData
    {
        public int Id { get; set; }
        public string ChargeName { get; set; }
        public string ChargeCode { get; set; }
    }
}
