/*
 * Names a module and a page as a pair of plain strings, with no logic.
 */
namespace ZalmeRex.Model.Customer.Shared
{
    public class DefaultStartUpPageDTO
    {
        public string ModuleName { get; set; }
        public string PageName { get; set; }
    }
}
