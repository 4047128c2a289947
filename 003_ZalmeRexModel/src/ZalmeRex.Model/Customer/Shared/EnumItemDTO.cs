namespace ZalmeRex.Model.Customer.Shared
{
    /// <summary>
    /// Value and text of an enum member offered in a list
    /// </summary>
    public class EnumItemDTO
    {
        public int Value { get; set; }
        public string Text { get; set; }
    }
}
