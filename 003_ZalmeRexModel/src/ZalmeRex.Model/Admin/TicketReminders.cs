/*
 * Enumerations and hour constants for tickets, chat messages and ticket notifications. Several
 * enums give one value two or three names, so those names compare equal, and turning such a value
 * back into text may give any of its names.
 */
namespace DortaRen.Admin
{
    public enum TicketFilter
    {
        All = 1,
        Hidden = 2,
        Open = 3,
        Closed = 4,
        Preclose = 5
    }
    public enum TicketTypes
    {
        Invoice_Queries = 1,
        Customer_Service = 2,
        IT_Support = 3,
        Franchise_Support = 4,
        Credit_Controller = 5,
        Directors = 6,
        /// <summary>
        /// ExceptionalCase is 0, which is what an unset TicketTypes field holds.
        /// </summary>
        ExceptionalCase = 0,
        /// <summary>
        /// CustomerCare and CustomerServiceOption both equal Customer_Service, which is 2.
        /// </summary>
        CustomerCare = Customer_Service,
        CustomerServiceOption = Customer_Service
    }
    public enum TicketStatus
    {
        Unassigned = 1,
        Open = 2,
        Franchise = 3,
        Carrier = 4,
        Customer = 5,
        Closed = 6,
    }
    public enum ChatType
    {
        Text = 1,
        File = 2,
        Image = 3,
        Link = 4,
        /// <summary>
        /// LinkUrl is the same value as Link, 4.
        /// </summary>
        LinkUrl = Link,
        Gif = 5,
        FileWithText = 6,
        ImageFileWithText = 7,
    }
    /// <summary>
    /// Reminder intervals in hours, e.g. TwoDays is 48 = 2 × 24.
    /// </summary>
    public struct ReminderVariants
    {
        public const int TwoDays = 48;
        public const int OneDay = 24;
        public const int FourHours = 4;
        public const int ThreeDays = 72;
    }

    public enum NotificationStatus
    {
        /// <summary>
        /// Read and ReadButNotYetCleared both equal Seen, 1; New is 0, the default.
        /// </summary>
        New = 0, Seen = 1, Opened = 2, Read = Seen, ReadButNotYetCleared = Seen
    }

    public enum TicketNotificationType
    {
        Replied_to_ticket = 0, Assigned_you_to_a_ticket = 1 , Mentioned_you_in_a_ticket = 2, Created_a_new_ticket = 3
        ,ticket_assigned_to_your_department=4
    }
    public enum TicketSubType
    {
        RESIDENTIAL_SURCHARGE = 1, WEIGHT_DIMENSION_DISCREPANY = 2, SERVICE_FAILURE = 3, NOTHING_TO_COLLECT_CHARGE=4,
        ADDRESS_CORRECTION_CHARGE=5, RETURNED_ITEM=6,ADDITIONAL_HANDLING_CHARGE=7
    }
}
