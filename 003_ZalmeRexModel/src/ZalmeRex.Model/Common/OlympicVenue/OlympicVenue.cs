/*
 * Holds a venue text, its post code, and lockdown start and end times.
 */
using System;

namespace ZalmeRex.Model.Common.OlympicVenue
{
    public class OlympicVenue
    {
        public string Venues { get; set; }
        public string PostCode { get; set; }
        public DateTime LockDownStart { get; set; }
        public DateTime LockDownEnd { get; set; }

    }
}
