using System;
using ZalmeRex.Model.Common.GlobalTypes;

namespace ZalmeRex.Model.Common.BillingDetail
{
    /// <summary>
    /// Billing, pickup and notification choices for a shipment. The three DateTime members are
    /// non-nullable, so when unset they read as DateTime.MinValue rather than null. A check for a
    /// missing ready or close time must compare against that value. Each holds a full date and
    /// time, and nothing here relates ReadyTime or CloseTime to ReadyDate. Every Boolean defaults
    /// to false, so an unset notification flag sends nothing and unset terms read as not accepted.
    /// Account number strings stay null unless assigned, whatever payor is chosen.
    /// </summary>
    [Serializable]
    public class BillingDetail
    {
        /// <summary>
        /// who is responsible for paying the transportation cost (Sender/Receiver).
        /// </summary>
        public TransportationPayorTypes TransportationPayor { get; set; }

        /// <summary>
        /// Account number of the payor if the payor is not sender/receiver.
        /// </summary>
        public string TransportationAccNumber { get; set; }

        /// <summary>
        /// who is responsible for paying the Duties (Sender/Receiver/Recipient).
        /// </summary>
        public DutiesPayorTypes DutiesPayor { get; set; }

        /// <summary>
        /// Account number of the payor if the payor is not sender/receiver.
        /// </summary>
        public string DutiesAccNumber { get; set; }

        /// <summary>
        /// type of collection service (Dropoff/COllection).
        /// </summary>
        public CollectionOptionTypes CollectionOptions { get; set; }

        /// <summary>
        /// Collection Ready Date.
        /// </summary>
        public DateTime ReadyDate { get; set; }

        /// <summary>
        /// Collection Ready Time.
        /// </summary>
        public DateTime ReadyTime { get; set; }

        /// <summary>
        /// Collection Close Time.
        /// </summary>
        public DateTime CloseTime { get; set; }

        /// <summary>
        /// Collection Location type (Reception/Building/Frontdesk etc.).
        /// </summary>
        public PickUpLocationTypes PickUpLocation { get; set; }

        /// <summary>
        /// Collection Location description (location details, safe place).
        /// </summary>
        public string LocationDescription { get; set; }
        
        /// <summary>
        /// custom message typed by the sender for the recipient.
        /// </summary>
        public string PersonalMessage { get; set; }
        
        /// <summary>
        /// Email address of the sender/reference person for shipment Notification.
        /// </summary>
        public string OtherEmailAddress { get; set; }

        /// <summary>
        /// If true the notification is sent to the sender/reference person for a shipment Notification.
        /// </summary>
        public Boolean OtherShipmentNotification { get; set; }
        
        /// <summary>
        /// If true the notification is sent to the sender/reference person for a Exception 
        /// </summary>
        public Boolean OtherExceptionNotification { get; set; }

        /// <summary>
        /// If true the notification is sent to the sender/reference person when the parcels are delivered.
        /// </summary>
        public Boolean OtherDeliveryNotification { get; set; }

        /// <summary>
        /// Email address of the receiver for shipment Notification.
        /// </summary>
        public string RecipientEmailAddress { get; set; }

        /// <summary>
        /// If true the notification is sent to the recipient person for a shipment Notification.
        /// </summary>
        public Boolean RecipientShipmentNotification { get; set; }

        /// <summary>
        /// If true the notification is sent to the recipient person for a Exception 
        /// </summary>
        public Boolean RecipientExceptionNotification { get; set; }

        /// <summary>
        /// If true the notification is sent to the recipient person when the parcels are delivered.
        /// </summary>
        public Boolean RecipientDeliveryNotification { get; set; }

        /// <summary>
        /// If true acceptance of Notifications terms confirming the  for the notification.
        /// </summary>
        public Boolean OnOurWayNotificationsEmail { get; set; }

        /// <summary>
        /// If true acceptance of Notifications terms confirming the recipeint phone number for the notification.
        /// </summary>
        public Boolean OnOurWayNotificationsSMS { get; set; }

        /// <summary>
        /// If true acceptance of delivery terms
        /// </summary>
        public Boolean AcceptZalmeRexTerms { get; set; }

        /// <summary>
        /// If true acceptance of carrier Specific terms. 
        /// </summary>
        public Boolean AcceptCarrierTerms { get; set; }
    }
}
