/*
 * Links a customer id to a franchise group id, with the group record.
 */
namespace ZalmeRex.Model
{
    public class CustomerFranchiseGroupDTO
    {
        public int CustomerId { get; set; }
        public int FranchiseGroupId { get; set; }

        public GroupDTO Groups { get; set; }
    }
}
