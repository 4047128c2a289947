/*
 * Service codes as short strings. For the E and H codes, the leading digit follows the hour count
 * in the member name: 1 for 24, 2 for 48 and 3 for 72. Northern Ireland members end in N, and the
 * Saturday codes add S to a time code.
 */
namespace ZalmeRex.Model.Common.GlobalTypes
{
    /// <summary>
    /// YODEL Service Types
    /// </summary>
    public struct YODELServiceTypes
    {
        public const string EXPRESS_24 = "1E";
        public const string EXPRESS_48 = "2E";
        public const string EXPRESS_NI = "2EN";
        public const string EXPRESS_RETURN = "1ER";
        /// <summary>
        /// The priority codes take the first two digits of the time in the name, so 1000 gives 10
        /// and 1200 gives 12.
        /// </summary>
        public const string PRIORITY_1000 = "10";
        public const string PRIORITY_1200 = "12";
        public const string SATURDAY_1000 = "10S";
        public const string SATURDAY ="12S";
        public const string EXPRESS_ISLE = "ISLE"; // Business Delivery
        public const string HOME_24 = "1H";
        public const string HOME_NI = "2HN";
        public const string HOME_24BT = "1HB";
        public const string HOME_48 = "2H";
        public const string HOME_72 = "3H";
        public const string HOME_72_NI = "3HN";
        public const string HOME_RETURN = "4HXR";
        public const string HOME_SATURDAY = "HSAT"; //Satuday Delivery
        public const string HOME_EXPRESS_ISLE = "ISLX"; // Home Delivery
        public const string YODEL_HOME_PACKET_SERVICE = "3HPA";
        
        
    }
}
