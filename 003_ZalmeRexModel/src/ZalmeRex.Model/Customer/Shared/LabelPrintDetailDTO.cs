/*
 * Holds a tracking number, a label path string, a printer name and a thermal label type for
 * printing a label.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class LabelPrintDetailDTO
    {
        public string TrackingNumber { get; set; }
        public string LabelPaths { get; set; }
        public string PrinterName { get; set; }
        public string ThermalLabelType { get; set; }
    }
}
