/*
 * Named color with an id and a hex code string.
 */
namespace ZalmeRex.Model.Common
{
    public class Color
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string HexCode { get; set; }
    }
}
