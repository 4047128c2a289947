/*
 * Bank account codes, as strings, for two payment sources and a default of 100.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// Xero Bank Accounts
    /// </summary>
    public struct XeroBankAccounts
    {

        public const string PAYPAL = "102";
        public const string SAGE = "101";
        public const string DEFAULTACC = "100";

    }
}
