/*
 * Describes one currency entry by its ISO name, value text and symbol, all as plain strings.
 */
namespace ZalmeRex.Model.Customer.ShipManager
{
    public class ShipManagerCurencyItem
    {
        #region Public Properties
        public string ISOName { get; set; }
        public string Value { get; set; }
        public string Symbol { get; set; }
        #endregion Public Properties
    }
}
