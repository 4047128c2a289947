/*
 * Two-letter tags for header, address, consignment, parcel and trailer records, plus the
 * six-letter DATARC tag, so tag checks cannot assume two characters.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// YODEL Record Types
    /// </summary>
    public struct YodelRecordTypes
    {
        public const string Header = "HD";
        public const string ConsignorAddress = "AS";
        public const string Consignment = "CO";
        public const string ConsigneeAddress = "AD";
        public const string Parcel = "PA";
        public const string Trailer = "TR";
        public const string IodDATARC = "DATARC";
        
    }
}
