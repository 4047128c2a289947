/*
 * Country with a code, a name and a nested state list; ToString returns Name, so displays show the
 * name, or null when it is unset.
 */
using System.Collections.Generic;
using ZalmeRex.Model.Common;

namespace ZalmeRex.Model.Common
{
    public class Country
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public List<States> StateList { get; set; }
        public bool ShowStates { get; set; }

        public override string ToString()
        {
            return Name;

        }

    }
}
