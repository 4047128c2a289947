/*
 * Average parcel weight labels as display text; the ranges are only text, so a weight cannot be
 * compared against them without parsing.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public struct AverageWeight
    {
        public const string One_To_Five = "1-5kg";
        public const string Six_To_Ten = "6-10kg";
        public const string Eleven_To_Fifteen = "11-15kg";
        public const string Twenty_To_Thirty = "20-30kg";
        public const string More_then_Thirty = "30kg+";
        public const string Weights_Vary = "Variable";
    }
}
