/*
 * Describes one group base-rate markup rule, with optional weight bounds, zone and multipiece
 * flag, and service, service type and package type codes held as text.
 */
namespace ZalmeRex.Model
{
    public class GroupsBaseRateDTO
    {
        public int Id { get; set; }
        public int GroupId { get; set; }
        public decimal? MinWt { get; set; }
        public decimal? MaxWt { get; set; }
        public int? ZoneId { get; set; }
        public decimal Markup { get; set; }
        public bool? Multipiece { get; set; }
        public string ServiceCode { get; set; }
        public string ServiceTypeCode { get; set; }
        public string PackageTypeCode { get; set; }
    }
}
