/*
 * Keeps extra data for one tracking history record: print status, comments and property type, and
 * the export fields EORI number, invoice number, export type and sold-to address.
 */
namespace ZalmeRex.Model.DBTables
{
    public class TrackingHistoryOtherInfo
    {
        public int Id { get; set; }
        public int trackingshistory_id { get; set; }
        public bool? print_status { get; set; }
       
            
        #region "Additional Shipment Detail and CI Information"
        public string additional_comments { get; set; }
        public string property_type { get; set; }
        #endregion

        #region UK Shipment Related Fields
        public string export_type { get; set; }
        public string eori_number { get; set; }
        public string invoice_number { get; set; }
        public string reason_for_export_other { get; set; }
        public string sold_to_address { get; set; }
        #endregion

        /// <summary>
        /// Reference to the owning history record, paired with trackingshistory_id; because it is
        /// virtual, a derived type can override it.
        /// </summary>
        public virtual Common.TrackingsHistoryData trackingsHistory { get; set; }

    }
}
