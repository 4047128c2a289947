/*
 * Seven customer role codes, numbered 0 to 6 in declaration order.
 */
namespace ZalmeRex.Model.Common
{
    public enum CustomerRoleCode
    {
        ADMIN,
        CUSTOMER,
        FRANCHISE,
        MULTISITE,
        RESELLER,
        SALESPERSON,
        STAFF
    }
}
