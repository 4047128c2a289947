/*
 * Supplies a page size of 10, read by casting PageSize to int.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// TicketingPageSize
    /// </summary>
    public enum TicketingPageSize
    {
        PageSize = 10
    }
}
