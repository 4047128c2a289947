/*
 * Holds one shipment line of an invoice as plain auto-properties: ids, a ticket flag, tracking
 * number, carrier, route, piece count and the quoted and billed amounts, with no logic of its own.
 */
using System;

namespace ZalmeRex.Model.Common
{
    /// <summary>
    /// A shipment billed on an invoice
    /// </summary>
    public class InvoiceTrackingDetails
    {
        public int TrackingId { get; set; }
        public int ServiceId { get; set; }
        public bool isTicketExists { get; set; }
        public string TrackingNumber { get; set; }
        public DateTime ShipmentDate { get; set; }
        public string Carrier { get; set; }
        public string Route { get; set; }
        public int Pieces { get; set; }
        public decimal Quoted { get; set; }
        public decimal Billed { get; set; }
        public DateTime CurrentDate { get; set; }
    }
}
