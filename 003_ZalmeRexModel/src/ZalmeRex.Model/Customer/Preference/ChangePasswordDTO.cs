/*
 * Carries a password change: username and customer id, current and new password, country, and a
 * forced-update flag.
 */
using Newtonsoft.Json;

namespace ZalmeRex.Model.Customer.Preference
{
    public class ChangePasswordDTO
    {
        public string Username { get; set; }
        public int CustomerId { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string Country { get; set; }
        public bool IsForcefullyUpdate { get; set; }
    }
}
