/*
 * Empty implementation of IZalmeRexDB whose constructor sets no state.
 */
namespace ZalmeRex.Data.DB
{
    public class ZalmeRexDBImplementation : IZalmeRexDB
    {
        public ZalmeRexDBImplementation()
        {
        }
    }
}
