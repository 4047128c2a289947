/*
 * Maps each string key to a status string, and keys are unique within the dictionary.
 */
using System.Collections.Generic;

namespace ZalmeRex.Model.Customer.BookingHistory
{
  public  class GetStatusOutputModel
    {
        public Dictionary<string, string> TrackingStatus { get; set; }
    }
}
