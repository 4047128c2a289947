/*
 * Filters for top-up searches. All is -1, so it cannot collide with the positive field codes.
 */
using System;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// TopUpSearchType
    /// </summary>
    public enum TopUpSearchType
    {
        All = -1,
        Reference = 1,
        Type = 2,
        Credit = 3,
        Debit = 4
    }
}
