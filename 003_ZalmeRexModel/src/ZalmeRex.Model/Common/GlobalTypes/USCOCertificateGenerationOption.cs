namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Certificate of Origin option
    /// </summary>
    public enum USCOCertificateGenerationOption
    {
        /// <summary>
        /// Zero is IHaveMyOwn, so an unset value reads as that choice.
        /// </summary>
        IHaveMyOwn = 0,
        CreateItForMeUPS = 1,
        IDontNeedOne = 2
    }
}
