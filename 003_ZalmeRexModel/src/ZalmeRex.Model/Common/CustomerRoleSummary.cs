/*
 * Snapshot of a customer's role and relationships, with read-only flags that classify it. The
 * constructor fills seven public fields, and every flag re-reads those fields on each call, so
 * later field changes change the answers. Every flag first requires customerId > 0, so an id of 0
 * or below makes all flags false. The customer-type flags then look at parentId, parentRole,
 * multiSiteId and SalesPersonId to tell which kind of account owns the customer.
 */
namespace ZalmeRex.Model.Common {

    public class CustomerRoleSummary
    {
        public int customerId;
        public int customerRole;
        public int? parentId;
        public int? parentRole;
        public int? multiSiteId;
        public int? SalesPersonId;
        /// <summary>
        /// Stored, but none of the flags read it.
        /// </summary>
        public int Designation;

        /// <summary>
        /// Arguments go in this order: customer id, role, parent id, parent role, multi-site id,
        /// salesperson id, designation. The multi-site and salesperson ids are adjacent nullable
        /// ints, so swapping them still compiles.
        /// </summary>
        public CustomerRoleSummary(int custId, int custRole, int? parId, int? parRole, int? msId, int? salesId, int designation)
        {
            customerId = custId;
            customerRole = custRole;
            parentId = parId;
            parentRole = parRole;
            SalesPersonId = salesId;
            multiSiteId = msId;
            Designation = designation;
        }

        public bool IsAdmin
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.ADMIN) { return true; }
                return false;
            }
        }

        /// <summary>
        /// Narrower than IsStaff: a STAFF role that has a parentId is staff but not admin staff.
        /// </summary>
        public bool IsAdminStaff
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.STAFF && !parentId.HasValue) { return true; }
                return false;
            }
        }

        public bool IsFranchise
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.FRANCHISE) { return true; }
                return false;
            }
        }

        public bool IsReseller
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.RESELLER) { return true; }
                return false;
            }
        }

        public bool IsSalesPerson
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.SALESPERSON) { return true; }
                return false;
            }
        }
        /// <summary>
        /// True for any STAFF role whatever parentId holds, so it also covers every admin staff.
        /// </summary>
        public bool IsStaff
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.STAFF) { return true; }
                return false;
            }
        }
        /// <summary>
        /// SALESPERSON with no parentId; IsSalesPerson is true for these and also for salespeople
        /// with a parent.
        /// </summary>
        public bool IsAdminSalesPerson
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.SALESPERSON && !parentId.HasValue) { return true; }
                return false;
            }
        }

        public bool IsMultiSite
        {
            get
            {
                if (customerId > 0 && customerRole == (int)CustomerRoleCode.MULTISITE) { return true; }
                return false;
            }
        }

        /// <summary>
        /// Widest of the three combined checks. It adds SALESPERSON to
        /// IsResellerOrFranchiseOrStaff, which adds STAFF to IsResellerOrFranchise.
        /// </summary>
        public bool IsResellerOrFranchiseOrSalesPersonOrStaff
        {
            get
            {
                if (customerId>0
                    && (customerRole == (int)CustomerRoleCode.RESELLER || customerRole == (int)CustomerRoleCode.FRANCHISE || customerRole == (int)CustomerRoleCode.SALESPERSON || customerRole== (int)CustomerRoleCode.STAFF))
                { return true; }
                return false;
            }
        }
        public bool IsResellerOrFranchiseOrStaff
        {
            get
            {
                if (customerId > 0
                    && (customerRole == (int)CustomerRoleCode.RESELLER || customerRole == (int)CustomerRoleCode.FRANCHISE || customerRole == (int)CustomerRoleCode.STAFF))
                { return true; }
                return false;
            }
        }

        public bool IsResellerOrFranchise
        {
            get
            {
                if (customerId > 0
                    && (customerRole == (int)CustomerRoleCode.RESELLER || customerRole == (int)CustomerRoleCode.FRANCHISE ))
                { return true; }
                return false;
            }
        }

        /// <summary>
        /// Checks only for role CUSTOMER and a multiSiteId. It does not look at parentId, so a
        /// customer can pass this and also a franchise or reseller customer check.
        /// </summary>
        public bool IsMultiSiteCustomer
        {
            get
            {
                if (customerId > 0
                    && customerRole == (int)CustomerRoleCode.CUSTOMER
                    && multiSiteId.HasValue)
                { return true; }
                return false;
            }
        }

        /// <summary>
        /// Requires a parent whose role is FRANCHISE. With parentId 7 and parentRole RESELLER this
        /// is false and IsReseller_Customer is true.
        /// </summary>
        public bool IsFranchise_Customer
        {
            get
            {
                if (customerId > 0
                    && customerRole == (int)CustomerRoleCode.CUSTOMER
                    && parentId.HasValue
                    && parentRole == (int)CustomerRoleCode.FRANCHISE)
                { return true; }
                return false;
            }
        }

        public bool IsReseller_Customer
        {
            get
            {
                if (customerId > 0
                    && customerRole == (int)CustomerRoleCode.CUSTOMER
                    && parentId.HasValue
                    && parentRole == (int)CustomerRoleCode.RESELLER)
                { return true; }
                return false;
            }
        }

        /// <summary>
        /// Every customer that passes this also passes IsFranchise_Customer; this check also needs
        /// a SalesPersonId.
        /// </summary>
        public bool IsFranchiseSalesPerson_Customer
        {
            get
            {
                if (customerId > 0
                    && customerRole == (int)CustomerRoleCode.CUSTOMER
                    && parentId.HasValue
                    && parentRole == (int)CustomerRoleCode.FRANCHISE
                    && SalesPersonId.HasValue
                    )
                { return true; }
                return false;
            }
        }

        /// <summary>
        /// A customer with no parent but with a SalesPersonId. With no parent and no salesperson,
        /// only IsMultiSiteCustomer can still be true.
        /// </summary>
        public bool IsAdminSalesPerson_Customer
        {
            get
            {
                if (customerId > 0
                    && customerRole == (int)CustomerRoleCode.CUSTOMER
                    && !parentId.HasValue
                    && SalesPersonId.HasValue)
                { return true; }
                return false;
            }
        }
    }

}
