/*
 * Records, for one tracking history record, pallet counts by size, lift count, and direct delivery
 * and surcharge settings. Each count and flag is nullable, so an unset value can be told apart
 * from zero or false.
 */
namespace ZalmeRex.Model.DBTables
{
    public class PalletDetails
    {
        public int id { get; set; }
        public int trackings_history_id { get; set; }
        public int? full_pallet { get; set; }
        public int? half_pallet { get; set; }
        public int? quater_pallet { get; set; }
        public int? pallet_lifts { get; set; }
        public int? direct_delivery_id { get; set; }
        public string surcharge_code { get; set; }
        public bool? is_amazon { get; set; }
        public bool? am_collection { get; set; }

    }
}
