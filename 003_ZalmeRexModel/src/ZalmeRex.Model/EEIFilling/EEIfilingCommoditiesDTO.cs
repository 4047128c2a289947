/*
 * Describes one commodity line of an export filing, linked through eeifilingid. The constructor
 * sets every field except id and valueofgoods. A new line therefore starts with empty strings and
 * zero codes rather than nulls.
 */
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.EEIFilling
{
    public class EEIfilingCommoditiesDTO
    {
        public EEIfilingCommoditiesDTO()
        {
            // eeifilingid starts at 1 rather than 0, so a line that has not been attached still
            // points at filing 1 until the caller replaces it.
            this.eeifilingid = 1;
            this.exportinformationcode = 0;
            this.htsnumber = string.Empty;
            this.commoditydescription = string.Empty;
            this.firstquantity = string.Empty;
            this.firstuom = string.Empty;
            this.secondquantity = string.Empty;
            this.seconduom = string.Empty;
            this.originofgoods = 0;
            this.shippingweight = decimal.Zero;
            this.eccn = string.Empty;
            this.licensetypecode = 0;
            this.is_usedvehicle = false;
        }

        public int id { get; set; }
        public int eeifilingid { get; set; }
        public int exportinformationcode { get; set; }
        public string htsnumber { get; set; }
        public string commoditydescription { get; set; }
        /// <summary>
        /// Quantities are strings, each paired with a unit-of-measure string; the second pair
        /// starts empty.
        /// </summary>
        public string firstquantity { get; set; }
        public string firstuom { get; set; }
        public string secondquantity { get; set; }
        public string seconduom { get; set; }
        public int originofgoods { get; set; }
        /// <summary>
        /// valueofgoods is not set in the constructor, so it reads 0 by default.
        /// </summary>
        public decimal valueofgoods { get; set; }
        public decimal shippingweight { get; set; }
        public string eccn { get; set; }
        public int licensetypecode { get; set; }
        public bool is_usedvehicle { get; set; }
    }
}
