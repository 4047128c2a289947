/*
 * Two plain package type shapes with id, code and name; PackageTypeDetails adds an integer
 * contentType.
 */
namespace ZalmeRex.Model.Common.PackageType
{
    public class PackageType
    {
        public int id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class PackageTypeDetails
    {
        public int id { get; set; }
        public int contentType { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
