/*
 * Holds the full header of one export filing for a tracking. It covers the shipment, the usppi
 * party, the ultimate and intermediate consignees, the freight forwarder, the transport details
 * and the filing's commodity lines. The constructor presets the response email, the filing option,
 * the port of export, the in-bond type, the routed and sold-en-route flags, and the whole
 * forwarder block, so callers fill in mainly the parts that vary per shipment. States, countries,
 * ID types and options are stored as int codes. The commodity list is not created here and stays
 * null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace ZalmeRex.Model.EEIFilling
{
    public class EEIfilingHistoryDTO
    {
        public EEIfilingHistoryDTO()
        {
            // A fixed response address that is used unless the caller overwrites it.
            this.shipment_emailresponseaddress = "export.contact@forwarder.example";
            // The filing option and the usppi and forwarder ID types start at fixed non-zero
            // codes, so they differ from the int default of 0.
            this.shipment_fillingoption = 16;
            this.usppi_idnumbertype = 20;
            this.shipment_portofexport = "Louisville";
            // The ID and IRS number strings start empty, so string checks on a new object do not
            // meet null.
            this.usppi_idnumber = string.Empty;
            this.usppi_irsnumber = string.Empty;
            // The consignee type and ID type start at 0, which is the same as the int default.
            this.ultimateconsignee_idnumbertype = 0;
            this.ultimateconsignee_consigneetype = 0;
            this.ultimateconsignee_idnumber = string.Empty;
            // The whole forwarder block is preset to one fixed party, including its state code, so
            // each new filing names that forwarder unless a caller changes these fields.
            this.freightfForwarder_idnumbertype= 20;
            this.freightfForwarder_idnumber = "000000000";
            this.freightfForwarder_companyname = "SAMPLE FORWARDING INC";
            this.freightfForwarder_firstname = "JOHN";
            this.freightfForwarder_lastname = "DOE";
            this.freightfForwarder_phonenumber = "5550100000";
            this.freightfForwarder_addressline1 = "100 SAMPLE ST";
            this.freightfForwarder_addressline2 = string.Empty;
            this.freightfForwarder_postalcode = "30328";
            this.freightfForwarder_city = "ATL";
            this.freightfForwarder_state = 13;
            // The transportation reference starts empty, but the carrier SCAC and carrier name are
            // not set and stay null.
            this.transportation_transportationreferencenumber = string.Empty;
            this.ultimateconsignee_soldenroute = false;
            // The routed transaction flag defaults to true, while every other bool here stays
            // false.
            this.shipment_isRoutedtransaction = true;
            // The in-bond type starts at a fixed code; the intermediate consignee has its own
            // separate inbond field, which gets no default.
            this.shipment_inbondtype = 95;
        }
        public int id { get; set; }
        public int trackingId { get; set; }
        public string tracking_number { get; set; }
        public string shipment_emailresponseaddress { get; set; }
        public string shipment_shipmentreferencenumber { get; set; }
        public int shipment_fillingoption { get; set; }
        public int shipment_modeoftransport { get; set; }
        public string shipment_portofexport { get; set; }
        /// <summary>
        /// The port of unlading is the only nullable int, so it can be left unset; every other code
        /// reads 0 when unset.
        /// </summary>
        public Nullable<int> shipment_portofunlading { get; set; }
        /// <summary>
        /// The departure date is not set by the constructor, so it reads DateTime.MinValue until
        /// assigned.
        /// </summary>
        public DateTime shipment_departuredate { get; set; }
        public int shipment_originstate { get; set; }
        public int shipment_destinationcountry { get; set; }
        public int shipment_inbondtype { get; set; }
        public string shipment_foreigntradezone { get; set; }
        public string shipment_importentry { get; set; }
        public bool shipment_isRoutedtransaction { get; set; }
        public bool shipment_usppi_ultimateconsignee_related { get; set; }
        public bool shipment_ishazardous { get; set; }
        /// <summary>
        /// In the usppi block, only the ID type and the ID and IRS numbers get defaults; the
        /// company, name, phone and address fields stay null until set.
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
        /// <summary>
        /// The state is an int code, while the city and postal code are strings.
        /// </summary>
        public int usppi_state { get; set; }
        /// <summary>
        /// In the ultimate consignee block, the country is also an int code, unlike the usppi
        /// block, which has no country field.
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
        /// <summary>
        /// Intermediate consignee fields get no constructor defaults at all; their names keep the
        /// intermidiate spelling and a capital C in intermidiateconsignee_Country, which matters
        /// for case-sensitive binding.
        /// </summary>
        public int intermidiateconsignee_idnumbertype { get; set; }
        public string intermidiateconsignee_idnumber { get; set; }
        public string intermidiateconsignee_companyname { get; set; }
        public int intermidiateconsignee_inbondType { get; set; }
        public string intermidiateconsignee_firstname { get; set; }
        public string intermidiateconsignee_lastname { get; set; }
        public string intermidiateconsignee_phonenumber { get; set; }
        public string intermidiateconsignee_addressline1 { get; set; }
        public string intermidiateconsignee_addressline2 { get; set; }
        public string intermidiateconsignee_postalcode { get; set; }
        public string intermidiateconsignee_city { get; set; }
        public int intermidiateconsignee_state { get; set; }
        public int intermidiateconsignee_Country { get; set; }
        /// <summary>
        /// The freightfForwarder prefix has a doubled f; keep it exactly, because binding by name
        /// depends on the spelling.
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
        /// Transport carrier fields are plain strings without defaults.
        /// </summary>
        public string transportation_carrier_scac { get; set; }
        public string transportation_carriername { get; set; }
        public string transportation_transportationreferencenumber { get; set; }

        /// <summary>
        /// The commodity lines of this filing, each an EEIfilingCommoditiesDTO.
        /// </summary>
        public List<EEIfilingCommoditiesDTO> EEIfillingCommodities { get; set; }
    }
}
