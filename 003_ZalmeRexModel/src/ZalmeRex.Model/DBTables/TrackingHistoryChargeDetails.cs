/*
 * Records one named charge on a tracking, splitting its cost into admin, franchise and customer
 * amounts, each of which is nullable.
 */
namespace ZalmeRex.Model.DBTables
{
    public class TrackingHistoryChargeDetails
    {
        public int id { get; set; }
        public int? tracking_id { get; set; }
        public decimal? admin_cost { get; set; }
        public decimal? franchise_cost { get; set; }
        public decimal? customer_cost { get; set; }
        public int? charge_type_master_id { get; set; }
        public string charge_name { get; set; }
    }
}
