/*
 * Row change states for edits; UnChange is 0, which is an unset row's default.
 */
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Common
{
    public enum RowStateEnum
    {
        UnChange = 0,
        Add = 1,
        Update = 2,
        Delete = 3,
        NonUIDelete = 4
    }
}
