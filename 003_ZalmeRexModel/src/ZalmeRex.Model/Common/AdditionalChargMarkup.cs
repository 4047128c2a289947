/*
 * Plain data holder that pairs a named markup with an additional charge's code, value, unit and
 * min/max bounds; the nullable decimals let any of those numbers be absent.
 */
using System;

namespace ZalmeRex.Model.Common
{
    public class AdditionalChargMarkup
    {
        public int id { get; set; }
        public string name { get; set; }
        public Nullable<decimal> markup { get; set; }
        public string additional_charge_code { get; set; }
        public string additionalChargeName { get; set; }
        public Nullable<decimal> additional_charge_value { get; set; }
        public string additional_charge_unit { get; set; }
        public Nullable<decimal> min_value { get; set; }
        public Nullable<decimal> max_value { get; set; }
        public string min_unit { get; set; }
        public string max_unit { get; set; }
        public string unit { get; set; }

        /// <summary>
        /// Not nullable, so an unset value reads as 0 rather than absent.
        /// </summary>
        public int additional_charges_id { get; set; }
    }
}
