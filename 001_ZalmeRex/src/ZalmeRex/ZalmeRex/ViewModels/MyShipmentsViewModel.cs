namespace ZalmeRex.ViewModels
{
    public class MyShipmentsViewModel
    {
        /// <summary>
        /// Kind of an item of a grouped list: a group header or a general item
        /// </summary>
        public enum GroupItemTypeEnum
        {
            Group = 0,
            General = 1
        }
    }
}
