/*
 * A service type's code and name; ToString returns only Name.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class ServiceTypeDTO
    {
        public string Code { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
