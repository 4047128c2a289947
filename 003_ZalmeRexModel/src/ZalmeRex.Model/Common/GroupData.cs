/*
 * Pricing group settings: exceptional markup, rate hiding, a minimum markup switch, a commission
 * and a MainGroupId.
 */
namespace ZalmeRex.Model.Common
{
    public class GroupData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal ExceptionalMarkup { get; set; }
        public bool HideRates { get; set; }
        public bool IsMinimumMarkupApplicable { get; set; }
        public decimal ParcelKingCommission { get; set; }
        public int MainGroupId { get; set; }
    }
}
