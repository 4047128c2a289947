using System;
using System.Collections.Generic;

namespace ZalmeRex.Model.Common.TrackStatusDetail
{
    /// <summary>
    /// Carrier tracking status of a shipment with its activities
    /// </summary>
    public class TrackStatusDetail
    {
        public string Status { get; set; }
        public DateTime ShipDate { get; set; }
        public DateTime DeliveryDate { get; set; }
        public string DeliveredTo { get; set; }
        public string SignedBy { get; set; }
        public List<ActivityDetail> ActivityDetails { get; set; }

        public class ActivityDetail
        {
            /// <summary>
            /// Date and time as "dd/MM/yyyy HH:mm:ss"
            /// </summary>
            public string Dt { get; set; }
            public string Activity { get; set; }
            public string Location { get; set; }
        }
    }

    /// <summary>
    /// Tracking status with the proof of delivery and the error of the carrier
    /// </summary>
    public class TrackStatusDetailExtended
    {
        public TrackStatusDetail TrackStatusDetail { get; set; }
        public string ErrMsg { get; set; }
        public bool ShowSignature { get; set; }
        public string SignatureImageURL { get; set; }
    }
}
