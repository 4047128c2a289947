/*
 * Aliases share values, so Kilogram equals KG at 0, and ToString on such a value may return any
 * alias.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Summary description for WeightUnits
    /// </summary>
    public enum WeightUnits
    {
        KG = 0,
        LB = 1,
        GM = 2,
        Kilogram = KG,
        Kilograms = KG,
        Kg = KG,
        Pound = LB,
        Pounds = LB,
        Gram = GM
    }
}
