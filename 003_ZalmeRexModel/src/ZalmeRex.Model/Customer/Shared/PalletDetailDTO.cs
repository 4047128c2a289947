namespace ZalmeRex.Model.Customer.Shared
{
    /// <summary>
    /// All four values are strings and start null, so callers do any parsing.
    /// </summary>
    public class PalletDetailDTO
    {
        public string Weight { get; set; }
        public string QuarterPallet { get; set; }
        public string HalfPallet { get; set; }
        public string FullPallet { get; set; }
    }
}
