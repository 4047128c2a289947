/*
 * A date paired with a state code.
 */
using System;

namespace ZalmeRex.Model.Common
{
    public class Holiday
    {
        public DateTime Date { get; set; }
        public string StateCode { get; set; }
    }
}
