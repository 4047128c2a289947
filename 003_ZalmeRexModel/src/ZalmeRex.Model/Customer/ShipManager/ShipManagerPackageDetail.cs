namespace ZalmeRex.Model.Customer.ShipManager
{
    /// <summary>
    /// One package line of a shipment: count, weight and size
    /// </summary>
    public class ShipManagerPackageDetail
    {
        public int Quantity { get; set; }
        public decimal Weight { get; set; }
        public decimal Length { get; set; }
        public decimal Width { get; set; }
        public decimal Height { get; set; }
    }
}
