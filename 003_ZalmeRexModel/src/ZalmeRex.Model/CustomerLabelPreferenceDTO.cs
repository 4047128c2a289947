/*
 * Holds a customer's label printing preference: a label type, the chosen service label type by id,
 * and a printer name.
 */
namespace ZalmeRex.Model
{
    public class CustomerLabelPreferenceDTO
    {
        public int LabelType { get; set; }
        public int CustomerId { get; set; }
        public int ServiceLabelTypeId { get; set; }
        public string PrinterName { get; set; }

        public ServiceLabelTypesDTO ServiceLabelTypes { get; set; }
    }
}
