using System.Collections.Generic;
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Customer.BatchShipmentFile
{
    /// <summary>
    /// Class BatchShipmentFileDTO.
    /// </summary>
    public class BatchShipmentFileDTO
    {
        /// <summary>
        /// Gets or sets the customer identifier.
        /// </summary>
        /// <value>The customer identifier.</value>
        public int CustomerId { get; set; }
        /// <summary>
        /// Gets or sets the customer batch files.
        /// </summary>
        /// <value>The customer batch files.</value>
        public List<BatchFileInfoDTO> CustomerBatchFiles { get; set; }
        /// <summary>
        /// Gets or sets the wo shipment fields.
        /// </summary>
        /// <value>The wo shipment fields.</value>
        public List<WOShipmentFieldDTO> WOShipmentFields { get; set; }
    }
    /// <summary>
    /// Class BatchFileInfoDTO.
    /// </summary>
    public class BatchFileInfoDTO
    {
        /// <summary>
        /// Gets or sets the file identifier.
        /// </summary>
        /// <value>The file identifier.</value>
        public int FileId { get; set; }
        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; set; }
        /// <summary>
        /// Gets or sets the file fields.
        /// </summary>
        /// <value>The file fields.</value>
        public List<string> FileFields { get; set; }
        /// <summary>
        /// Gets or sets the mappings.
        /// </summary>
        /// <value>The mappings.</value>
        public List<FieldMappingInfoDTO> Mappings { get; set; }
        /// <summary>
        /// Gets or sets the type of the batch file.
        /// </summary>
        /// <value>The type of the batch file.</value>
        public BatchFileType BatchFileType { get; set; }
    }
    /// <summary>
    /// Class FieldMappingInfoDTO.
    /// </summary>
    public class FieldMappingInfoDTO
    {
        /// <summary>
        /// Gets or sets the wo field identifier.
        /// </summary>
        /// <value>The wo field identifier.</value>
        public int WOFieldId { get; set; }
        /// <summary>
        /// Gets or sets the mapped field text.
        /// </summary>
        /// <value>The mapped field text.</value>
        public string MappedFieldText { get; set; }
    }
    /// <summary>
    /// Class WOShipmentFieldDTO.
    /// </summary>
    public class WOShipmentFieldDTO
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value><c>true</c> if this instance is mandatory; otherwise, <c>false</c>.</value>
        public bool IsMandatory { get; set; }
        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        public string FieldName { get; set; }
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        public int Code { get; set; }
    }
}
