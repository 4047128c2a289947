/*
 * A service's id, code and name; ToString returns Name, or null when unset.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class ServiceDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
