/*
 * Groups depot, routing, section, date and account values as plain settable properties with no
 * logic, so keeping depot names and numbers consistent is up to whoever fills it.
 */
using System;
using System.Xml.Serialization;
namespace ZalmeRex.Model.Common.CitylinkDetail
{
    public class CitylinkDetail
    {
        public string CollectionDepot { get; set; }
        public int CollectionDepotNumber { get; set; }
        public string DeliveryDepot { get; set; }
        public int DeliveryDepotNumber { get; set; }
        public string RoutingPoint { get; set; }
        public string SectionCode { get; set; }
        public string DeliveryOffset { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
        public DateTime CollectionDate { get; set; }
        public bool IsPriorityMarker { get; set; }
        public string GazetteerVersion { get; set; }
        public string Prefix { get; set; }
        public int ConsignmentSequence { get; set; }
        public string AccountNetwork { get; set; }
        public string Account { get; set; }
        public string DeliveryInstruction { get; set; }
        public string ServiceDescription { get; set; }
        public bool IsNEWCL { get; set; }
        public string ServiceCode { get; set; }

    }
}
