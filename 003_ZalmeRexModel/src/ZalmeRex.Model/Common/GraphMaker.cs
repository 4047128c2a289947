/*
 * One data point for dashboard charts: month, shipment counts, date, year and month text,
 * provider, and turnover and margin as doubles.
 */
using System;

namespace ZalmeRex.Model.Common
{
   public class GraphMaker
    {
        public int ShipmentMonth { get; set; }
        public int ShipmentDetails { get; set; }
        public int ShipmentDetailsDomestic { get; set; }
        public DateTime ShipmentDate { get; set; }
        public string CurrentYear { get; set; }
        public string Month { get; set; }
        public string ServiceProvider { get; set; }
        public double Turnover { get; set; }
        public double Margin { get; set; }
    }
}
