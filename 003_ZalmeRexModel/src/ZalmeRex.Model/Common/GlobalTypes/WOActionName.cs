/*
 * An action name string, here Index, kept as a constant.
 */
using System;

namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// ActionName
    /// </summary>
    public struct WOActionName
    {
        public const string Index = "Index";
    }
}
