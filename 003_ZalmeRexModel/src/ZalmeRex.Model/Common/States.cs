/*
 * A state entry holding a numeric id, a code and a name.
 */
namespace ZalmeRex.Model.Common
{
    public class States
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
