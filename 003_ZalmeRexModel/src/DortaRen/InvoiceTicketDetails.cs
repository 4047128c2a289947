/*
 * Carries data for support tickets, ticket chat, drop-off opening hours and card payment setup,
 * and every type here is a plain property bag with no validation. A ticket request names its type
 * twice, as a TicketTypeDetails object and as a string. Chat messages come in two parallel shapes.
 * StripeDetails gathers into one object the fields that the payment form request and response
 * types split between them. The only behaviour is in TicketTypeDetails.ToString and the ChatModel
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using DortaRen.Admin;
using ZalmeRex.Model.Common.GlobalTypes;

namespace DortaRen
{
    public class InvoiceTicketDetails
    {
        /// <summary>
        /// Ticket types on offer; SelectedType is a separate reference, and nothing here checks
        /// that it is one of these entries.
        /// </summary>
        public List<TicketTypeDetails> TicketTypeList { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// Weights are bare decimals with their units in separate strings, so InputWeight must be
        /// read with InputWeightUnit, and AuditedWeight with AuditedWeightUnit, before the two are
        /// compared.
        /// </summary>
        public decimal InputWeight { get; set; }
        public string InputWeightUnit { get; set; }
        public string InputDimension { get; set; }
        public decimal AuditedWeight { get; set; }
        public string AuditedWeightUnit { get; set; }
        public string AuditedDimension { get; set; }
        /// <summary>
        /// Dates in this class are strings, so their format is whatever the producer wrote, and
        /// nothing here parses or range-checks them.
        /// </summary>
        public string CollectionDate { get; set; }
        public string ServiceType { get; set; }
        public short ServiceId { get; set; }
        public string Carrier { get; set; }
        public string EstDeliveryDate { get; set; }
        public string ActDeliveryDate { get; set; }
        public int TrackingHistoryId { get; set; }
        /// <summary>
        /// Selected type
        /// </summary>
        public TicketTypeDetails SelectedType { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>
        /// Holds the ticket type as text next to the SelectedType object; the two are independent
        /// properties and can disagree if only one is set.
        /// </summary>
        public string SelectedTicketType { get; set; }
        public long TicketId { get; set; }
        /// <summary>
        /// File contents and file names are two separate lists, and nothing here ties their lengths
        /// or order together.
        /// </summary>
        public List<string> AttachedFile { get; set; }
        public List<string> AttachedFileName { get; set; }
        public bool IsPallet{get;set;}
    }
    public class TicketTypeDetails
    {
        /// <summary>
        /// ticket type id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// ticket type name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// ticket type notes
        /// </summary>
        public string DefaultNote { get; set; }
        public string DefaultChat { get; set; }
        /// <summary>
        /// Ticket type- Manually or in asistance assi
        /// </summary>
        public TicketTypes TicketType { get; set; }
        /// <summary>
        /// Lets lists and string formatting show a ticket type by its Name; it returns null when
        /// Name is unset.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
    public class TicketResponseModel
    {
        public long TicketId { get; set; }
        public string Subject { get; set; }
        public List<TicketNotes> Messages { get; set; }
        public List<StaffDetails> StaffMembers { get; set; }
        public string ChatUserRefId { get; set; }
        public int TrackingId { get; set; }
        public int NotificationCount { get; set; }
        public string SubTypeName { get; set; }
        public int SupportPlanId { get; set; }
        public string SupportPlanName { get; set; }
    }
    public class StaffDetails
    {
        public int staffId { get; set; }
        public string Name { get; set; }
        public string ProfilePicture { get; set; }
        public int DesignationId { get; set; }
        public string UserRefId { get; set; }
        /// <summary>
        /// Role and Reseller_id are nullable, so null means no value rather than zero.
        /// </summary>
        public short? Role { get; set; }
        public int? Reseller_id { get; set; }
    }
    public class ChatModel
    {

        /// <summary>
        /// Starts ExportedCustomerInvoiceId at zero for every new instance.
        /// </summary>
        public ChatModel()
        {
            ExportedCustomerInvoiceId = 0;
        }
        public long ChatId { get; set; }
        public ChatType ChatType { get; set; }
        public bool ShowToCustomer { get; set; }
        public string ChatUserRefId { get; set; }
        public string Message { get; set; }
        public long TicketId { get; set; }
        public string Subject { get; set; }
        public string FileName { get; set; }
        public int TrackingId { get; set; }
        public string ProfilePicURL { get; set; }
        public string AttachedFile { get; set; }
        /// <summary>
        /// Support type details
        /// </summary>       
        public int SubTypeId { get; set; }
        /// <summary>
        /// Is Message have to show to others
        /// </summary>
        public bool IsInternal { get; set; }
        /// <summary>
        /// Id of exported to customer invoice
        /// </summary>
        public long ExportedCustomerInvoiceId { get; set; }

        /// <summary>
        /// Newtonsoft.Json skips this property when it writes and when it reads, so the property
        /// never travels in JSON and stays null on an object built from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public object HtmlAttributedMessage { get; set; }

        public string SenderName { get; set; }

        public bool IsEdit { get; set; }
    }

    /// <summary>
    /// Shares most chat fields with ChatModel but is a separate type, not a subclass. It adds
    /// UpdatedDate and SenderId and lacks ExportedCustomerInvoiceId, HtmlAttributedMessage and
    /// IsEdit, so a field added to one type does not appear in the other.
    /// </summary>
    public class ChatMessageModel
    {
        public long ChatId { get; set; }
        public ChatType ChatType { get; set; }
        public bool ShowToCustomer { get; set; }
        public string ChatUserRefId { get; set; }
        public string Message { get; set; }
        public long TicketId { get; set; }
        public string Subject { get; set; }
        public string FileName { get; set; }
        public int TrackingId { get; set; }
        public string ProfilePicURL { get; set; }
        public string AttachedFile { get; set; }
        /// <summary>
        /// Support type details
        /// </summary>       
        public int SubTypeId { get; set; }
        /// <summary>
        /// Is Message have to show to others
        /// </summary>
        public bool IsInternal { get; set; }

        public string SenderName { get; set; }

        /// <summary>
        /// Updated date
        /// </summary>
        public DateTime UpdatedDate { get; set; }

        /// <summary>
        /// Sender reseller/customer id
        /// </summary>
        public int SenderId { get; set; }
    }

    /// <summary>
    /// special opening info for drop off shops
    /// </summary>
    public class DropOffBusinessHours
    {
        /// <summary>
        /// Day and hours are free strings, and no format or open-before-close order is enforced
        /// here.
        /// </summary>
        public string DayOfWeek { get; set; }

        public string OpenHour { get; set; }

        public string CloseHour { get; set; }
    }
    /// <summary>
    /// Puts the amount, return code, publish key and callback URL of PaymentFormResponse together
    /// with the request URL, return URL, invoice number, invoice flag, gateway and modes of
    /// PaymentFormRequest in one object.
    /// </summary>
    public class StripeDetails
    {
        public decimal Amount { get; set; }
        public string ReturnCode { get; set; }
        public string StripePublishKey { get; set; }
        public string CallbackURL { get; set; }
        public string RedirectPageName { get; set; }
        public string TransactionId { get; set; }
        /// <summary>
        /// Webview request url
        /// </summary>
        public string RequestUrl { get; set; }
        /// <summary>
        /// Return url of the webview
        /// </summary>
        public string ReturnUrl { get; set; }
        public string InvoiceNumber { get; set; }
        public bool IsInvoicePayment { get; set; }
        public GlobalTypes.PaymentGateway PaymentGateway { get; set; }
        /// <summary>
        /// A null PaymentMode or ShipmentMode means the value was not given, as distinct from any
        /// enum member.
        /// </summary>
        public PaymentMode? PaymentMode { get; set; }
        public ShipmentMode? ShipmentMode { get; set; }
    }
}
