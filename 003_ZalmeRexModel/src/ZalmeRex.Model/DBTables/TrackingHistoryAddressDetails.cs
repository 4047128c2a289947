/*
 * Holds the origin and destination address sets for one tracking, linked through tracking_id. Each
 * set has up to three address lines, a state, a county, a city, a postal code and a country. Each
 * set also has a company, a contact, a VAT number, an email and a phone. A nullable update date
 * and updater id record the last change.
 */
using System;

namespace ZalmeRex.Model.DBTables
{
    public class TrackingHistoryAddressDetails
    {
        public int id { get; set; }
        public int? tracking_id { get; set; }
        public string origin_address1 { get; set; }
        public string origin_address2 { get; set; }
        public string origin_state { get; set; }
        public string origin_city { get; set; }
        public string origin_address3 { get; set; }
        public string origin_postalcode { get; set; }
        /// <summary>
        /// County and state are separate fields, so both can be filled in for the same address.
        /// </summary>
        public string origin_county { get; set; }
        public string shipper_company { get; set; }
        public string shipper_contact { get; set; }
        public string shipper_vat_no { get; set; }
        public string origin_country { get; set; }
        public string origin_email { get; set; }
        public string origin_phone { get; set; }
        //destination
        public string destination_address3 { get; set; }
        /// <summary>
        /// Destination fields mirror the origin ones, but use the receiver_ and dest_ prefixes
        /// where the origin uses shipper_ and origin_.
        /// </summary>
        public string destination_address1 { get; set; }
        public string destination_address2 { get; set; }
        public string destination_state { get; set; }
        public string destination_city { get; set; }
        public string destination_postalcode { get; set; }
        public string destination_county { get; set; }
        public string receiver_company { get; set; }
        public string receiver_contact { get; set; }
        public string receiver_vat_no { get; set; }
        public string destination_country { get; set; }
        public string dest_email { get; set; }
        public string dest_phone { get; set; }
        /// <summary>
        /// Both update fields are nullable, so a row that has never been edited can leave them
        /// unset.
        /// </summary>
        public DateTime? update_date { get; set; }
        public int? update_by { get; set; }
    }
}
