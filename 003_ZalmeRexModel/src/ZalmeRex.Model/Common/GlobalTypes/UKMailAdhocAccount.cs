namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// UK Mail Adhoc Accounts
    /// </summary>
    public struct UKMailAdhocAccount
    {
        /// <summary>
        /// The member name embeds its value, so changing the value needs a rename.
        /// </summary>
        public const string UKMailH664003 = "H664003";
    }
}
