/*
 * One commodity line of an EEI filing, carrying eeifilingid. Quantities are strings with separate
 * unit fields, while value and weight are decimals.
 */
namespace ZalmeRex.Model.Common
{
   public class EEIfilingCommodities
    {
        public int id { get; set; }
        public int eeifilingid { get; set; }
        public string exportinformationcode { get; set; }
        public string htsnumber { get; set; }
        public string commoditydescription { get; set; }
        public string firstquantity { get; set; }
        public string firstuom { get; set; }
        public string secondquantity { get; set; }
        public string seconduom { get; set; }
        /// <summary>
        /// Origin and license type are integer codes, not text.
        /// </summary>
        public int originofgoods { get; set; }
        public decimal valueofgoods { get; set; }
        public decimal shippingweight { get; set; }
        public string eccn { get; set; }
        public int licensetypecode { get; set; }
        public bool is_usedvehicle { get; set; }
    }
}
