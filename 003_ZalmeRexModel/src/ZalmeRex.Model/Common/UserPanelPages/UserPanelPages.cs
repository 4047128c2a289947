namespace ZalmeRex.Model.Common.UserPanelPages
{
    /// <summary>
    /// A page of the customer panel that can be chosen as start page
    /// </summary>
    public class UserPanelPages
    {
        public int Id { get; set; }
        public string Module { get; set; }
        public string Name { get; set; }
    }
}
