/*
 * Defines manifest summary rows and the shipments listed under them. ManifestSummaryDTO holds one
 * summary's fields and also enumerates a separate list of summaries passed to its constructor, so
 * a foreach over it yields that list and not its own properties. ManifestSummaryModel repeats the
 * same fields without the enumeration. Each summary nests a list of ShipmentDTO lines. A further
 * class extends TrackingHistoryDTO with two ids.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalmeRex.Model.Customer.BookingHistory
{
    public class ManifestSummaryDTO : IEnumerable<ManifestSummaryDTO>
    {
        /// <summary>
        /// The list is stored by reference and not copied, so later changes to it show up when
        /// enumerating. Passing null makes GetEnumerator throw NullReferenceException.
        /// </summary>
        public ManifestSummaryDTO(List<ManifestSummaryDTO> manifestSummaryDTO)
        {
            _manifestSummaryDTO = manifestSummaryDTO;
        }
        public string Origin { get; set; }
        public string PrintedDate { get; set; }
        public string PrintedTime { get; set; }
        public string PageNo { get; set; }
        public bool IsPageBreak { get; set; }
        public bool IsLastPageRowDisplay { get; set; }
        public string ReceivedBy { get; set; }
        public string ConsignmentUndertaken { get; set; }
        public string SenderShipmentCount { get; set; }
        public string SenderTotals { get; set; }
        public string GrandTotals { get; set; }
        public string GrandShipmentCount { get; set; }
        public string TotalPageCount { get; set; }
        public string ShipperCompany { get; set; }
        public bool IsAccountNoCaption { get; set; }
        public string AccountNo { get; set; }
        public string Date { get; set; }
        public string TotalWeight { get; set; }
        public string NumberOfPieces { get; set; }
        public List<ShipmentDTO> Shipments { get; set; }
        /// <summary>
        /// Readonly fixes the reference after construction, but the list itself stays mutable.
        /// Changing it during a foreach makes List's enumerator throw InvalidOperationException.
        /// </summary>
        private readonly List<ManifestSummaryDTO> _manifestSummaryDTO;
        public IEnumerator<ManifestSummaryDTO> GetEnumerator()
        {
            return _manifestSummaryDTO.GetEnumerator();
        }
        /// <summary>
        /// The non-generic version returns the same list enumerator, so non-generic callers see the
        /// same items in the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _manifestSummaryDTO.GetEnumerator();
        }
    }

    public class ShipmentDTO
    {
        public string MasterTrackingNo { get; set; }
        public int PackageHistoryCount { get; set; }
        /// <summary>
        /// TotalWeight is a decimal here, while the summaries hold their totals and weights as
        /// strings.
        /// </summary>
        public decimal TotalWeight { get; set; }
        public string ShipmentReference { get; set; }
        public string Destination { get; set; }
        public string DestinationCountry { get; set; }
        public string ServiceType { get; set; }
        /// <summary>
        /// Nullable, so a shipment without pallet details carries null rather than 0.
        /// </summary>
        public int? PalletDetails { get; set; }

        public string DestPhone { get; set; }

        public string PackageType { get; set; }
    }

    public class StarTrackShipmentDTO : TrackingHistoryDTO
    {
        public int StarTrackOtherInfoId { get; set; }

        public string ShipmentId { get; set; }
    }

    public class ManifestSummaryModel
    {
        public string Origin { get; set; }
        public string PrintedDate { get; set; }
        public string PrintedTime { get; set; }
        public string PageNo { get; set; }
        public bool IsPageBreak { get; set; }
        public bool IsLastPageRowDisplay { get; set; }
        public string ReceivedBy { get; set; }
        public string ConsignmentUndertaken { get; set; }
        public string SenderShipmentCount { get; set; }
        public string SenderTotals { get; set; }
        public string GrandTotals { get; set; }
        public string GrandShipmentCount { get; set; }
        public string TotalPageCount { get; set; }
        public string ShipperCompany { get; set; }
        public bool IsAccountNoCaption { get; set; }
        public string AccountNo { get; set; }
        public string Date { get; set; }
        public string TotalWeight { get; set; }
        public string NumberOfPieces { get; set; }
        public List<ShipmentDTO> Shipments { get; set; }
    }
}
