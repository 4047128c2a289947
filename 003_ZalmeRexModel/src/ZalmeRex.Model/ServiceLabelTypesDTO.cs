/*
 * Lists the label types a service code supports, stored as one string.
 */
namespace ZalmeRex.Model
{
    public class ServiceLabelTypesDTO
    {
        public int Id { get; set; }
        public string SupportedLabelTypes { get; set; }
        public string ServiceCode { get; set; }
    }
}
