using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ZalmeRex.Model.Customer.Shared;

namespace ZalmeRex.Model.Customer.ShippingOrder
{
    /// <summary>
    /// Data transfer model having Billing details in a shipment
    /// It also have Collection &amp; Notification details in case of collection request
    /// Collection &amp; Notification details will not be applicable to Quick Ship
    /// </summary>
    [Serializable]
    public class BillingDetailDTO
    {
        /// <summary>
        /// Strings start empty and lists start empty so views can read, bind or add to them without
        /// null checks. ReadyTime, CloseTime and ZalmeRexTermsLink are not assigned here and start
        /// null. DateCollection starts at DateTime.MinValue and LocationDescriptionMaxLength at 0.
        /// </summary>
        public BillingDetailDTO()
        {
            this.TransportationPayor = string.Empty;
            this.TransportationAcNo = string.Empty;
            this.DutiesPayor = string.Empty;
            this.DutiesAcNo = string.Empty;
            this.CollectionSchedule = string.Empty;
            this.LocationPickUp = string.Empty;
            this.LocationDescription = string.Empty;
            this.PersonalMessage = string.Empty;
            this.Email = string.Empty;
            this.OtherEmail = string.Empty;
            // The two notification option lists hold the "SM", "EX" and "DM" codes listed on their
            // properties. An empty list means no option is selected, and a List does not stop the
            // same code being added twice.
            this.RecipientNotificationOptions = new List<string>();
            this.OtherNotificationOptions = new List<string>();
            this.TransportationPayorList = new List<ListItemDTO>();
            this.DutiesPayorList = new List<ListItemDTO>();
            this.CollectionScheduleList = new List<CollectionOptionItemDTO>();
            this.LocationPickUpList = new List<ListItemDTO>();
            this.ReadyTimeList = new List<ListItemDTO>();
            this.CloseTimeList = new List<ListItemDTO>();
            // Only the two collection visibility flags start true. IsVisibleShip, IsVisiblePaypal
            // and IsVisibleDuties keep the bool default of false until a caller sets them.
            this.IsVisibleCollection = true;
            this.IsVisibleCollectionOptions = true;
            this.IsCollectionAddressLengthInValid = false;
            // ShowUPSCollectionFeeMessage is not assigned here and is false by default, so both
            // carrier message flags start off.
            this.ShowDPDCollectionMessage = false;
            this.UPSCollectionFeeMessage = string.Empty;
        }

        /// <summary>
        /// Starts false. Nothing in this class measures any address length, so the flag only holds
        /// a result worked out elsewhere.
        /// </summary>
        public bool IsCollectionAddressLengthInValid { get; set; }

        /// <summary>
        /// Paired by name with UPSCollectionFeeMessage, which the constructor starts as an empty
        /// string.
        /// </summary>
        public bool ShowUPSCollectionFeeMessage { get; set; }

        public bool ShowDPDCollectionMessage { get; set; }

        /// <summary>
        /// Gets or sets Transportation payor code
        /// "P" for Purchaser
        /// "R" for Recipient
        /// "O" for Other 
        /// </summary>
        public string TransportationPayor { get; set; }

        /// <summary>
        /// Gets or sets Transportation account no to send the bill
        /// </summary>
        [DisplayFormat(ConvertEmptyStringToNull = false)]
        public string TransportationAcNo { get; set; }

        /// <summary>
        /// Gets or sets Duties payor code
        /// "P" for Purchaser
        /// "R" for Recipient
        /// "O" for Other 
        /// </summary>
        public string DutiesPayor { get; set; }

        /// <summary>
        /// Gets or sets Duties account no to send the bill
        /// </summary>
        public string DutiesAcNo { get; set; }

        /// <summary>
        /// Gets or sets Collection Schedule code
        /// "N" for Normal Collection
        /// "P" for 15 min Pickup
        /// "H" for Hourly Pickup
        /// "D" for Drop off with carrier
        /// </summary>
        public string CollectionSchedule { get; set; }

        /// <summary>
        /// Gets or sets Date of Collection
        /// </summary>
        public DateTime DateCollection { get; set; }

        /// <summary>
        /// Gets or sets Ready Time
        /// The format is HH,MM AM / HH,MM PM
        /// </summary>
        public string ReadyTime { get; set; }

        /// <summary>
        /// Gets or sets Close Time
        /// The format is HH,MM AM / HH,MM PM
        /// </summary>
        public string CloseTime { get; set; }

        /// <summary>
        /// Gets or sets Location Pick Up code 
        /// "FDC" for Front Door
        /// "BDC" for Back Door
        /// "OTH" for Other
        /// </summary>
        public string LocationPickUp { get; set; }

        /// <summary>
        /// Gets or sets Location Description
        /// This field is required only if Location Pick Up code is "OTH"
        /// </summary>
        public string LocationDescription { get; set; }

        /// <summary>
        /// Gets or sets Personal Message
        /// </summary>
        public string PersonalMessage { get; set; }

        /// <summary>
        /// Gets or sets Email To Send Notification
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets Other Email To Send Notification
        /// </summary>
        public string OtherEmail { get; set; }

        /// <summary>
        /// Gets or sets Recipient Email Notification Options to be selected
        /// "SM" for Shipment Notification
        /// "EX" for Exception Notification
        /// "DM" for Delivery Notification
        /// </summary>
        public List<string> RecipientNotificationOptions { get; set; }

        /// <summary>
        /// Gets or sets Other Email Notification Options to be selected
        /// "SM" for Shipment Notification
        /// "EX" for Exception Notification
        /// "DM" for Delivery Notification
        /// </summary>
        public List<string> OtherNotificationOptions { get; set; }

        /// <summary>
        /// Gets or sets Transportation Payor List
        /// </summary>
        public List<ListItemDTO> TransportationPayorList { get; set; }

        /// <summary>
        /// Gets or sets Duties Payor List
        /// </summary>
        public List<ListItemDTO> DutiesPayorList { get; set; }

        /// <summary>
        /// Gets or sets Collection Schedule List
        /// </summary>
        public List<CollectionOptionItemDTO> CollectionScheduleList { get; set; }

        /// <summary>
        /// Gets or sets Location PickUp List
        /// </summary>
        public List<ListItemDTO> LocationPickUpList { get; set; }

        /// <summary>
        /// Gets or sets Ready Time List
        /// </summary>
        public List<ListItemDTO> ReadyTimeList { get; set; }

        /// <summary>
        /// Gets or sets Close Time List
        /// </summary>
        public List<ListItemDTO> CloseTimeList { get; set; }

        /// <summary>
        /// Gets or sets Location Description Max Length
        /// </summary>
        public int LocationDescriptionMaxLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Ship
        /// </summary>
        public bool IsVisibleShip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Paypal
        /// </summary>
        public bool IsVisiblePaypal { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Duties
        /// </summary>
        public bool IsVisibleDuties { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Collection
        /// </summary>
        public bool IsVisibleCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is Visible Collection Options
        /// </summary>
        public bool IsVisibleCollectionOptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Accept ZalmeRex Terms
        /// </summary>
        public bool AcceptZalmeRexTerms { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Accept carrier terms
        /// </summary>
        public bool AcceptCarrierTerms { get; set; }

        /// <summary>
        /// Starts false. ZalmeRexTermsLink beside it starts null, unlike most other strings in this
        /// class.
        /// </summary>
        public bool ShowZalmeRexTerms { get; set; }

        public string ZalmeRexTermsLink { get; set; }

        /// <summary>
        /// Starts as an empty string in the constructor. The text is held apart from the
        /// ShowUPSCollectionFeeMessage flag, and nothing here keeps the two in step.
        /// </summary>
        public string UPSCollectionFeeMessage { get; set; }
    }
}
