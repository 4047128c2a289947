/*
 * Fields an autocomplete search can match on; Company is 0, the default.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    public enum AutoCompleteCriteria
    {
        Company = 0,
        Reference = 1,
        PostalCode = 2,
        ContactName = 3,
        Phone = 4,
        Email = 5
    }
}
