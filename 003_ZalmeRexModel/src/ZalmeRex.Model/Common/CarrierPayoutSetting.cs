/*
 * Holds one franchise's carrier payout switches: five flags choosing direct-to-customer payout per
 * case, plus IsCarrierPayoutSettingEnabled; all default to false.
 */
namespace ZalmeRex.Model.Common
{
    public class CarrierPayoutSetting
    {


        public int Id { get; set; }
        public int FranchiseId { get; set; }
        public bool IsTCDirectToCustomer { get; set; }
        public bool IsChaseDirectToCustomer { get; set; }
        public bool IsSFSDirectToCustomer { get; set; }
        public bool IsDamagedDirectToCustomer { get; set; }
        public bool IsLostitemDirectToCustomer { get; set; }
        public bool IsCarrierPayoutSettingEnabled { get; set; }
    }
}
