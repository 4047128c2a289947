/*
 * Declares an empty interface that sets no members for whatever implements it.
 */
namespace ZalmeRex.Data.DB
{
    public interface IZalmeRexDB
    {
    }
}
