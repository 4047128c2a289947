/*
 * Full record of one EEI filing for a tracked shipment. It holds the shipment facts, then party
 * blocks for the USPPI, the ultimate consignee, the intermediate consignee and the freight
 * forwarder, then transportation carrier data and the commodity lines. Member name prefixes group
 * the fields by section. State, country, type and option choices are integer codes; names, numbers
 * and addresses are strings.
 */
using System;
using System.Collections.Generic;

namespace ZalmeRex.Model.Common
{
  public class EEIfilingHistory
    {
        public int id { get; set; }
        /// <summary>
        /// Refers to the shipment both by the numeric trackingId and by the tracking_number string;
        /// nothing here keeps the two consistent.
        /// </summary>
        public int trackingId { get; set; }
        public string tracking_number { get; set; }
        public string shipment_emailresponseaddress { get; set; }
        public string shipment_shipmentreferencenumber { get; set; }
        public int shipment_fillingoption { get; set; }
        public int shipment_modeoftransport { get; set; }
        public string shipment_portofexport { get; set; }
        /// <summary>
        /// The only nullable code in the shipment block. The other int codes read 0 when unset,
        /// which can't be told apart from a real code 0.
        /// </summary>
        public int? shipment_portofunlading { get; set; }
        /// <summary>
        /// Non-nullable, so an unset departure date reads as DateTime.MinValue.
        /// </summary>
        public DateTime shipment_departuredate { get; set; }
        public int shipment_originstate { get; set; }
        public int shipment_destinationcountry { get; set; }
        public int shipment_inbondtype { get; set; }
        public string shipment_foreigntradezone { get; set; }
        public string shipment_importentry { get; set; }
        /// <summary>
        /// Three yes/no shipment flags, each false by default.
        /// </summary>
        public bool shipment_isRoutedtransaction { get; set; }
        public bool shipment_usppi_ultimateconsignee_related { get; set; }
        public bool shipment_ishazardous { get; set; }
        /// <summary>
        /// The USPPI block carries an IRS number alongside the id number type and id, which no
        /// other party block has.
        /// </summary>
        public int usppi_idnumbertype { get; set; }
        public string usppi_idnumber { get; set; }
        public string usppi_companyname { get; set; }
        public string usppi_irsnumber { get; set; }
        public string usppi_firstname { get; set; }
        public string usppi_lastname { get; set; }
        public string usppi_phonenumber { get; set; }
        public string usppi_addressline1 { get; set; }
        public string usppi_addressline2 { get; set; }
        public string usppi_postalcode { get; set; }
        public string usppi_city { get; set; }
        public int usppi_state { get; set; }
        /// <summary>
        /// The ultimate consignee is the only party block with a country code and a consignee type.
        /// </summary>
        public bool ultimateconsignee_soldenroute { get; set; }
        public int ultimateconsignee_consigneetype { get; set; }
        public int ultimateconsignee_idnumbertype { get; set; }
        public string ultimateconsignee_idnumber { get; set; }
        public string ultimateconsignee_companyname { get; set; }
        public string ultimateconsignee_firstname { get; set; }
        public string ultimateconsignee_lastname { get; set; }
        public string ultimateconsignee_phonenumber { get; set; }
        public string ultimateconsignee_addressline1 { get; set; }
        public string ultimateconsignee_addressline2 { get; set; }
        public string ultimateconsignee_postalcode { get; set; }
        public string ultimateconsignee_city { get; set; }
        public int ultimateconsignee_state { get; set; }
        public int ultimateconsignee_country { get; set; }
        public int intermidiateconsignee_idnumbertype { get; set; }
        public string intermidiateconsignee_idnumber { get; set; }
        public string intermidiateconsignee_companyname { get; set; }
        /// <summary>
        /// The intermediate consignee has its own in-bond type, separate from shipment_inbondtype.
        /// </summary>
        public int intermidiateconsignee_inbondType { get; set; }
        public string intermidiateconsignee_firstname { get; set; }
        public string intermidiateconsignee_lastname { get; set; }
        public string intermidiateconsignee_phonenumber { get; set; }
        public string intermidiateconsignee_addressline1 { get; set; }
        public string intermidiateconsignee_addressline2 { get; set; }
        public string intermidiateconsignee_postalcode { get; set; }
        public string intermidiateconsignee_city { get; set; }
        public int intermidiateconsignee_state { get; set; }
        /// <summary>
        /// The freight forwarder block has the same address shape as the other parties, with no
        /// country.
        /// </summary>
        public int freightfForwarder_idnumbertype { get; set; }
        public string freightfForwarder_idnumber { get; set; }
        public string freightfForwarder_companyname { get; set; }
        public string freightfForwarder_firstname { get; set; }
        public string freightfForwarder_lastname { get; set; }
        public string freightfForwarder_phonenumber { get; set; }
        public string freightfForwarder_addressline1 { get; set; }
        public string freightfForwarder_addressline2 { get; set; }
        public string freightfForwarder_postalcode { get; set; }
        public string freightfForwarder_city { get; set; }
        public int freightfForwarder_state { get; set; }
        /// <summary>
        /// The carrier is identified by its SCAC code plus a name and a reference number, all
        /// strings.
        /// </summary>
        public string transportation_carrier_scac { get; set; }
        public string transportation_carriername { get; set; }
        public string transportation_transportationreferencenumber { get; set; }
        /// <summary>
        /// Null until assigned. Each commodity also carries its own eeifilingid, which this list
        /// does not check against id.
        /// </summary>
        public List<EEIfilingCommodities> EEIfillingCommodities { get; set; }
    }
}
