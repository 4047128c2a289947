/*
 * Holds the choices for booking a collection: lists of ready times, close times and collection
 * options, and a default date. It also holds the selected ready time, close time, integer option
 * and a date kept as a string. Nothing is initialised, so the lists start null.
 */
using System;
using System.Collections.Generic;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShipManager
{
    public class ShipManagerCollectionDTO
    {
        public List<ListItemDTO> ReadyTimeList { get; set; }
        public List<ListItemDTO> CloseTimeList { get; set; }
        public List<CollectionOptionsDTO> CollectionOptionList { get; set; }
        public DateTime DefaultCollectionDate { get; set; }
        public string SelectedReadyTime { get; set; }
        public string SelectedCloseTime { get; set; }
        public int SelectedCollectionOption { get; set; }
        public string SelectedDate { get; set; }
    }
}
