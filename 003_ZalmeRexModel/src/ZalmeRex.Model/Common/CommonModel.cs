/*
 * Generic id and name pair; CommonModelUserDetails extends it with image path, updater, date and
 * invoice number.
 */
using System;

namespace ZalmeRex.Model.Common
{
    public class CommonModel
    {
        public string name { get; set; }
        public long id { get; set; }
    }
    public class CommonModelUserDetails : CommonModel {
        public string imagePath { get; set; }
        public string updatedBy { get; set; }
        public DateTime date { get; set; }
        public string invoiceNumber { get; set; }
    }
}
