namespace ZalmeRex.Model.NetworkModels
{
    /// <summary>
    /// Login and forgot-password request of a user
    /// </summary>
    public class UserModel
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string DeviceToken { get; set; }
        public int DeviceType { get; set; }
    }
}
