/*
 * Carries a customer's batch file save request: the file's id, name and columns, plus mappings
 * tying each WO field id to a column name and a mandatory flag.
 */
using System.Collections.Generic;
namespace ZalmeRex.Model.Customer.BatchShipmentFile
{
    public class BatchFileSaveInfoDTO
    {
        public int CustomerId { get; set; }
        public int BatchFileId { get; set; }
        public string BatchFileName { get; set; }
        public List<string> BatchFileColumns { get; set; }
        public List<MappingInfoDTO> MappingInfo { get; set; }    
    }
    public class MappingInfoDTO
    {
        public int WoFieldId { get; set; }
        public string FieldNameToMap { get; set; }
        public bool IsMandatory { get; set; }
    }
}
