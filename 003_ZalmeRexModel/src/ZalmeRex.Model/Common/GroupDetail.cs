/*
 * Nested markup grid. Group holds GroupDetail services, each with PackageDetail package types,
 * each with MarkupDetail weight bands, each of which can be split into ZoneDetail zones.
 * SuccessMsg wraps a Group with a message and flags for a response.
 */
using System.Collections.Generic;

namespace ZalmeRex.Model.Common
{
    public class SuccessMsg
    {
        public int GroupId { get; set; }
        public string Message { get; set; }
        public bool IsAdmin { get; set; }
        public Group GroupDetail { get; set; }
        public bool isNetMinimums { get; set; }
    }

    public class ZoneDetail
    {
        public int Id { get; set; }
        public int GroupBaseRateId { get; set; }
        public string Name { get; set; }
        public decimal Markup { get; set; }

        /// <summary>
        /// Zones carry the same three minimum markup percents as a weight band, so the limits can
        /// differ per zone.
        /// </summary>
        public decimal AdminMinMarkupPercent { get; set; }

        public decimal FranchiseMinMarkupPercent { get; set; }

        public decimal BaseMinMarkupPercent { get; set; }

        /// <summary>
        /// Per-cell edit flag; nothing in this type enforces it.
        /// </summary>
        public bool IsCellEditable { get; set; }
    }

    public class Group
    {
        public string TabName { get; set; }
        public bool IsRightsToSave { get; set; }
        public List<GroupDetail> GroupDetails { get; set; }
        public bool IsPremiumLastUpdatedState { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsNetMinimums { get; set; }
    }

    public class MarkupDetail
    {
        /// <summary>
        /// Weight band bounds; nothing here checks that MinWt &lt;= MaxWt or that bands do not
        /// overlap.
        /// </summary>
        public decimal MinWt { get; set; }
        public decimal MaxWt { get; set; }
        public decimal Markup { get; set; }

        public decimal AdminMinMarkupPercent { get; set; }

        public decimal FranchiseMinMarkupPercent { get; set; }

        public decimal BaseMinMarkupPercent { get; set; }

        /// <summary>
        /// Holds the earlier IsZonalGroup value, so a caller can see whether the zonal choice
        /// changed, together with RowState.
        /// </summary>
        public bool OldIsZonalGroup { get; set; }
        public bool IsZonalGroup { get; set; }
        public RowStateEnum RowState { get; set; }
        public List<ZoneDetail> ZoneDetails { get; set; }
    }

    public class PackageDetail
    {
        public bool IsMarkupExist { get; set; }
        public string ServiceDetail { get; set; }
        public string PackageTypeName { get; set; }
        public List<MarkupDetail> MarkupDetails { get; set; }
        public bool IsDocument { get; set; }
    }

    public class GroupDetail
    {
        public string ServiceName { get; set; }
        public string ServiceTypeName { get; set; }
        public List<PackageDetail> PackageDetails { get; set; }
        public int id { get; set; }
    }
}
