namespace ZalmeRex.Model.Customer.Shared
{
    /// <summary>
    /// Name and value of an item of a drop-down list
    /// </summary>
    public class ListItemDTO
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
