namespace ZalmeRex.Model.Customer.Quote
{
    /// <summary>
    /// A stationery package type (envelope, pak) offered for a quotation
    /// </summary>
    public class StationaryPackageTypeDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
