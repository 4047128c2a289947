/*
 * Code and description lookup pairs; EEIfilingData adds an id alongside the same code and
 * description.
 */
namespace ZalmeRex.Model.Common
{
    public class EEIfilingMaster
    {

        public int code { get; set; }
        public string description { get; set; }

       
    }
    public class  EEIfilingData
    {
        public int id { get; set; }
        public int code { get; set; }
        public string description { get; set; }

    }
}
