/*
 * Two code-and-description shapes for filing lookups; the data version adds a row id.
 */
namespace ZalmeRex.Model.EEIFilling
{
    public class EEIfilingMasterDTO
    {
        public int code { get; set; }
        public string description { get; set; }
    }

    public class EEIfilingDataDTO
    {
        public int id { get; set; }
        public int code { get; set; }
        public string description { get; set; }
    }

}
