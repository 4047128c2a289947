/*
 * Paging request for notifications; PageSize is 10 when not set.
 */
namespace DortaRen.Admin
{
    public class NotificationFilter
    {
        public int PageNumber { get; set; }
        public int PageSize { get; set; } = 10;
    }
}
