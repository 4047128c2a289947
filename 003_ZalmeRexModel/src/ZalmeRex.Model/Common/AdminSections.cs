/*
 * String constants that name admin sections and sub-sections, plus lookup text for charge codes
 * and service types. Every value is a const, so code compiled against it embeds the text itself,
 * and changing a value means rebuilding that code. Ordinary string equality is exact and
 * case-sensitive, so the spacing and casing of each value matter wherever these strings are
 * matched.
 */
using System;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Values mix spaced words ("Sales Person") with joined words ("FranchiseGroups"), so copy the
    /// text exactly rather than rebuilding it from the constant name.
    /// </summary>
    public struct AdminSections
    {
        //AdminControlPanel
        public const string Account = "Account";
        public const string Customer = "Customer";
        public const string Reseller = "Reseller";
        public const string SalesPerson = "Sales Person";
        public const string MultiSite = "Multi Site";
        public const string AssociateSalesPerson = "Associate Sales Person";
        public const string Zones = "Zones";
        public const string FranchiseGroups = "FranchiseGroups";
        //Booking
        public const string Booking = "Booking";
        //Sales
        public const string Sales = "Sales";
        public const string Staff = "Staff";
        public const string Manage = "Manage";
        //Invoice
        public const string Invoice = "Invoice";
        public const string UploadInvoice = "Upload Invoice";
        public const string AssociateCustomers = "Associate Customers";
        public const string InvoiceAdjustments = "Invoice Adjustments";
        public const string GenerateInvoice = "Generate Invoice";
        public const string ExportedInvoice = "Exported Invoice";
        /// <summary>
        /// The text and the constant name differ here, as with several later constants, so refer to
        /// the constant instead of guessing its text from its name.
        /// </summary>
        public const string ListInvoiceQuery = "Pending Queries";
        public const string InvoiceQuery = "Invoice Query";
        public const string GeneratePDFInvoicesStore = "Store Invoice";
        public const string GenerateCustomerInvoice = "Generate Customer Invoice";
        public const string CustomerInvoice = "Customer Invoice";
        /// <summary>
        /// GeneratePDFInvoices holds "View Customer Invoice", while GeneratePDFInvoicesStore holds
        /// "Store Invoice".
        /// </summary>
        public const string GeneratePDFInvoices = "View Customer Invoice";
        public const string InvoiceNotification = "Notifications";
        public const string ManualInvoice = "Manual Invoice";
        //Reports
        public const string Reports = "Reports";
        /// <summary>
        /// The report names below are joined words such as "SearchManifest"; CompetitionReport
        /// holds "FranchiseCompetitionReport" rather than its own name.
        /// </summary>
        public const string SearchManifest = "SearchManifest";
        public const string CustomerReport = "CustomerReport";
        public const string MonthlySpendReport = "MonthlySpendReport";
        public const string InactivityReport = "InactivityReport";
        public const string CustomerSummaryReport = "CustomerSummaryReport";
        public const string CompetitionReport = "FranchiseCompetitionReport";
        public const string MonthlyShipments = "MonthlyShipments";
        public const string TurnoverMarginChart = "TurnoverMarginChart";
        public const string SalesReport = "SalesReport";
        public const string Dashboard = "Dashboard";
        public const string ResellerGroups = "ResellerGroups";
        public const string Groups = "Groups";
        public const string FranchiseRankingReport = "FranchiseRankingReport";
        public const string Preferences = "Preferences";
        /// <summary>
        /// From here the values return to spaced wording such as "Display account numbers".
        /// </summary>
        public const string DisplayAccountNumbers = "Display account numbers";
        public const string ExportReports = "Export CSVs";
        /// <summary>
        /// AddCustomer, AddGroup and AddAccessorialGroup all hold "Add", so the text alone cannot
        /// tell them apart; only the section around it can.
        /// </summary>
        public const string AddCustomer = "Add";
        /// <summary>
        /// "Edit" is likewise shared by EditCustomer, EditGroup and EditAccessorialGroup.
        /// </summary>
        public const string EditCustomer = "Edit";
        public const string UpliftGroups = "Uplift Groups";
        public const string AccessorialGroups = "Accessorial Groups";
        public const string Statistics = "Statistics";
        public const string ManageStatistics = "Manage Statistics";
        public const string QuickQuote = "Quick Quote";
        public const string AddGroup = "Add";
        /// <summary>
        /// ViewGroup and ViewAccessorialGroup share "View".
        /// </summary>
        public const string ViewGroup = "View";
        public const string EditGroup = "Edit";
        public const string AddAccessorialGroup = "Add";
        public const string ViewAccessorialGroup = "View";
        public const string EditAccessorialGroup = "Edit";
        public const string SavedQuotation = "Saved Quotations";
        /// <summary>
        /// The value is "MarginCompetitionReport", not the constant's own name.
        /// </summary>
        public const string SalesIncentiveCompetitionReport = "MarginCompetitionReport";
        public const string WalletSummaryReport = "WalletSummaryReport";
        public const string WeeklyTraderReport = "WeeklyTraderReport";
        public const string RaisedInvoices = "RaisedInvoices";
        public const string SalesCompetitionReport = "SalesCompetitionReport";
        /// <summary>
        /// The value is the spaced text "Commission Report".
        /// </summary>
        public const string SKCommissionReport = "Commission Report";
        public const string CRM = "CRM";
        public const string CreditNote = "Credit Note";
        public const string FranchiseLedgerReport = "FranchiseLedgerReport";
        public const string BulkEditGroup = "Bulk Edit Group";
        public const string Tickets = "Tickets";
        public const string CreditController = "Credit Controller";
        public const string AgedDebt = "Aged Debt";
        public const string AgedDebtManage = "Aged Debt Manage";
        public const string ComparisonManager = "Comparison Manager";
        public const string DailyActivity = "Daily Activity Planner";
        public const string BillingReport = "Billing Report";
        public const string CarrierPayoutSettings = "Carrier Payout Settings";
    }
    /// <summary>
    /// Maps charge code names to display text: the const name is the code and the value is its
    /// description, e.g. FSC gives "FUEL SURCHARGE".
    /// </summary>
    public struct AramexChargeDescription
    {
        public const string FRT = "Base charge";
        public const string FSC = "FUEL SURCHARGE";
        public const string VAT = "Tax";
        public const string ESD = "Other charge";
        public const string MSC = "Miscellaneous Charges";
    }
    /// <summary>
    /// Service type codes as numeric strings compared as text, so "11" and "011" would not match.
    /// </summary>
    public struct AramexServiceTypes
    {
        public const string ARAMEX_Economy_Parcel_Express = "11";
        public const string ARAMEX_DOMESTIC_NEXT_DAY_EXPRESS = "12";
        public const string ARAMEX_Express = "15";
        public const string ARAMEX_US_Economy_Parcel_Express = "16";

    }
    /// <summary>
    /// Display names under the same constant names as the codes above. Three of the four share one
    /// display text, so a display name cannot be turned back into a single code.
    /// </summary>
    public struct AramexServiceTypesNames
    {
        public const string ARAMEX_Economy_Parcel_Express = "SF Express Standard Express";
        public const string ARAMEX_DOMESTIC_NEXT_DAY_EXPRESS = "SF Express Economy Express";
        public const string ARAMEX_Express = "SF Express Economy Express";
        public const string ARAMEX_US_Economy_Parcel_Express = "SF Express Economy Express";
    }
}
