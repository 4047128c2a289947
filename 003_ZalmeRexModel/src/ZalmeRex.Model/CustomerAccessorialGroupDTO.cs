/*
 * Links a customer id to an accessorial group id, optionally carrying the group itself.
 */
namespace ZalmeRex.Model
{
    public class CustomerAccessorialGroupDTO
    {
        public int CustomerId { get; set; }
        public int AccessorialGroupId { get; set; }

        public AccessorialGroupDTO AccessorialGroups { get; set; }
    }
}
