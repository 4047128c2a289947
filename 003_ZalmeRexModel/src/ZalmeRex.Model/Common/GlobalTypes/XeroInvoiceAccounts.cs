/*
 * AccountCode is 200, with 400 under the US member, and 201 and 202 for freight and for duty and
 * tax.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Xero Invoice Accounts
    /// </summary>
    public struct XeroInvoiceAccounts
    {
        public const string AccountCode = "200";
        public const string AccountCodeUS = "400";
        public const string AccountCodeFreight = "201";
        public const string AccountCodeDutyTax = "202";
    
    }
}
