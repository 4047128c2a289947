/*
 * List entry for one franchise ledger: the period as month name, month number and year, plus lock
 * state, type and display strings. WLEMultisite is an id and name pair.
 */
namespace ZalmeRex.Model.Common
{
    public class FranchiseLedgerDetail
    {
        public long LedgerId { get; set; }
        public int FranchiseId { get; set; }
        public string Company { get; set; }
        public string Month { get; set; }
        /// <summary>
        /// MonthNo and Month are separate fields, so nothing keeps them consistent.
        /// </summary>
        public int MonthNo { get; set; }
        public int Year { get; set; }
        public bool IsLocked { get; set; }
        public int LedgerType { get; set; }
        public string FranchisePayment { get; set; }
        public string FranchiseNumber { get; set; }
        /// <summary>
        /// wle ledger
        /// </summary>
        public bool IsWLEFranchise { get; set; }
        /// <summary>
        /// wle ledger
        /// </summary>
        public string WLEFranchiseReportUrl { get; set; }

        /// <summary>
        /// The margin is text, like FranchisePayment.
        /// </summary>
        public string NetMargin { get; set; }
    }
    /// <summary>
    /// wle ledger
    /// </summary>
    public class WLEMultisite
    {
        public long MultisiteId { get; set; }
        public string Name { get; set; }
    }
}
