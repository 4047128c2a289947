/*
 * Carries an import tracking's id, residential flag and label delivery method.
 */
namespace ZalmeRex.Model.Common.ImportTrackings
{
    public class ImportTrackings
    {
        public int Id { get; set; }
        public bool Residential { get; set; }
        public string label_delivery_method { get; set; }
    }
}
