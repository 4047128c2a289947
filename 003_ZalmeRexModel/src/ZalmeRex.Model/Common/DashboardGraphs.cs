/*
 * Dashboard data: chart placement strings for four regions plus hidden ones, shipment status
 * counts with exception rows, and chart series as GraphMaker lists. DashboardShippingStatus
 * repeats just the status part.
 */
using System.Collections.Generic;

namespace ZalmeRex.Model.Common
{
    public class DashboardGraphs
    {
        public int CustomerId { get; set; }

        /// <summary>
        /// Placement values are plain strings; this type puts no format on them.
        /// </summary>
        public string LeftCharts { get; set; }

        public string RightCharts { get; set; }

        public string TopCharts { get; set; }

        public string BottomCharts { get; set; }

        public string HiddenCharts { get; set; }

        public int InTransitCount { get; set; }

        public int ExceptionCount { get; set; }

        public int DeliveredCount { get; set; }

        /// <summary>
        /// Lists are null, not empty, until assigned.
        /// </summary>
        public List<ExceptionsDetails> ExceptionList { get; set; }

        public List<GraphMaker> MonthlyReportList { get; set; }

        public List<GraphMaker> WeeklyReportList { get; set; }

        public List<GraphMaker> PiReportList { get; set; }

        public List<GraphMaker> ShipmentsByServiceTypeList { get; set; }
    }

    /// <summary>
    /// Model storing dashbboard shipping status
    /// </summary>
    public class DashboardShippingStatus
    {

        public int InTransitCount { get; set; }

        public int ExceptionCount { get; set; }

        public int DeliveredCount { get; set; }

        public List<ExceptionsDetails> ExceptionList { get; set; }

    }

    /// <summary>
    /// Model storing exceptions details
    /// </summary>
    public class ExceptionsDetails
    {
        public string TrackNo { get; set; }

        public string Carrier { get; set; }

        public string Error { get; set; }

        public int ServiceId { get; set; }

        public int CustomerId { get; set; }

        public int TrackingId { get; set; }

        /// <summary>
        /// Null when no status watch id is set, while TrackingHistoryWatchStatus is a plain bool
        /// that reads false by default.
        /// </summary>
        public int? TrackingHistoryStatusWatchId { get; set; }

        public bool TrackingHistoryWatchStatus { get; set; }

    }
    /// <summary>
    /// Stand-alone status record keyed by Id and TrackingId.
    /// </summary>
    public class TrackingHistoryStatus
    {
        public int Id { get; set; }
        public int TrackingId { get; set; }
        public bool Status { get; set; }
    }
}
