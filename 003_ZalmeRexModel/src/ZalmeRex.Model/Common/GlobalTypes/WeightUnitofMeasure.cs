namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// WeightUnit of Measure
    /// </summary>
    public struct WeightUnitofMeasure
    {
        /// <summary>
        /// Single upper-case letters; an ordinal comparison rejects lower case.
        /// </summary>
        public const string K = "K";
        public const string L = "L";
        public const string O = "O";
    }
}
