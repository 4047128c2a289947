/*
 * Stores the notification choices for one tracking history record. The recipient and one other
 * party each get separate shipment, exception and delivery flags plus an email address. The record
 * also holds the shipment date and the expected delivery date.
 */
using System;

namespace ZalmeRex.Model.DBTables
{
    public class Reciepts
    {
        public int Id { get; set; }
        public int trackingHistory_Id { get; set; }
        public bool? recipient_shipment_notification { get; set; }
        public bool? recipient_exception_notification { get; set; }
        public bool? recipient_delivery_notification { get; set; }
        public string recipient_email { get; set; }
        public bool? other_shipment_notification { get; set; }
        public bool? other_exception_notification { get; set; }
        public bool? other_delivery_notification { get; set; }
        public string other_email { get; set; }
        public DateTime? shipment_date { get; set; }
        public DateTime? expected_delivery_date { get; set; }
    }
}
