// The ZalmeRex server stand-in: the ticket API under /api (customer service chat, ticket history, notifications).
// These calls carry ?Authorization={user ref id}_{culture}, checked against the account of the Authorization header's
// token. ChatViewModel reads their bodies as the bare models (TicketResponseModel, List<CustomerTicketHistory>, bool...),
// not as ResponseDTO, so that is what they answer; a refused call answers an HTTP error status.
using System.Globalization;
using DortaRen;
using DortaRen.Admin;
using Newtonsoft.Json;
using ZalmeRex.Model.Enums;

namespace ZalmeRex.Server
{
    public partial class Seed
    {
        /// <summary>The ticket types the customer chooses from (TicketTypeDetails: Id, Name, TicketType, DefaultNote, DefaultChat).</summary>
        public List<TicketTypeDetails> TicketTypes { get; set; } = new List<TicketTypeDetails>();
        /// <summary>The service desk: DesignationId 1 customer service, 2 billing. Staff may connect to the hub with their UserRefId.</summary>
        public List<StaffDetails> Staff { get; set; } = new List<StaffDetails>();
    }

    public partial class Store
    {
        /// <summary>
        /// Test-only: a service-desk member (a staff ref id of the seed, e.g. "CS-17") answers on a ticket. The note is stored,
        /// the customer gets a notification, and the hub pushes addMessage to the ticket's connected clients. Null when the
        /// ticket or the staff member is unknown.
        /// </summary>
        public TicketNotes StaffReply(long ticketId, string staffRefId, string message)
        {
            Api.Gate.Wait();
            try
            {
                Ticket ticket = Data.Tickets.FirstOrDefault(t => t.TicketId == ticketId);
                StaffDetails staff = Data.Staff.FirstOrDefault(s => string.Equals(s.UserRefId, staffRefId, StringComparison.OrdinalIgnoreCase));
                if (ticket == null || staff == null || string.IsNullOrWhiteSpace(message))
                    return null;
                if (ticket.TicketStatus == (int)TicketStatus.Unassigned || ticket.TicketStatus == (int)TicketStatus.Closed)
                    ticket.TicketStatus = (int)TicketStatus.Open;
                TicketNotes note = TicketRoutes.AddStaffNote(this, ticket, staff, message.Trim(), DateTime.Now);
                Hub?.NoteStored(ticket, note, staff.UserRefId);
                return note;
            }
            finally
            {
                Api.Gate.Release();
            }
        }
    }

    public static class TicketRoutes
    {
        private const int CustomerRole = 1, StaffRole = 2;
        private const long MaxAttachmentBytes = 8 * 1048576;
        private static readonly string[] ImageExtensions = { ".gif", ".png", ".jpg", ".jpeg" };
        private static readonly string[] FileExtensions = { ".doc", ".docx", ".pdf", ".xls", ".xlsx", ".txt", ".csv" };

        public static void Map(WebApplication app, Store store)
        {
            // GetTicketHistoryApiCall: ?trackingId= (0: every ticket) &filter= (TicketFilter: 1 All, 2 Hidden, 3 Open, 4 Closed, 5 Pre-close) &textFilter=
            MapTicket(app, store, "GET", "/api/CustomerTicket/GetTicketHistory", c =>
            {
                int trackingId = IntQuery(c, "trackingId", 0);
                int filter = IntQuery(c, "filter", (int)TicketFilter.All);
                if (!Enum.IsDefined(typeof(TicketFilter), filter))
                    return Results.BadRequest("Unknown ticket filter " + filter + ".");
                string text = c.Query("textFilter").Trim();
                return Mine(c)
                    .Where(t => trackingId <= 0 || t.TrackingId == trackingId)
                    .Where(t => Matches(t, (TicketFilter)filter))
                    .Where(t => text.Length == 0 || Mentions(c.Store, t, text))
                    .OrderByDescending(LastActivity)
                    .Select(t => History(c, t))
                    .ToList();
            });

            // GetChatInitDataApiCall: ?ticketTypes= (TicketTypes); a new conversation, not stored until its first message.
            MapTicket(app, store, "GET", "/api/CustomerTicket/GetChatInitData", c => NewConversation(c, IntQuery(c, "ticketTypes", 0)));

            // GetTicketDetailApiCall: ?ticketId=; the ticket with its notes (a ticket id of 0 or less: a new conversation).
            // Opening a ticket marks its notifications opened.
            MapTicket(app, store, "GET", "/api/CustomerTicket/GetTicketDetail", c =>
            {
                long ticketId = LongQuery(c, "ticketId", 0);
                if (ticketId <= 0)
                    return NewConversation(c, 0);
                Ticket ticket = Mine(c).FirstOrDefault(t => t.TicketId == ticketId);
                if (ticket == null)
                    return Results.NotFound("No ticket " + ticketId + " was found for this account.");
                foreach (TicketNotes n in c.Store.Data.Notifications.Where(n => n.CustomerId == c.Account.Id && n.TicketId == ticketId && n.NotificationStatus == NotificationStatus.New))
                    n.NotificationStatus = NotificationStatus.Opened;
                return new TicketResponseModel
                {
                    TicketId = ticket.TicketId,
                    Subject = ticket.Subject,
                    Messages = Visible(ticket).ToList(),
                    StaffMembers = StaffOf(c.Store, ticket),
                    ChatUserRefId = c.Account.RefId,
                    TrackingId = ticket.TrackingId,
                    NotificationCount = UnreadCount(c.Store, c.Account, ticket.TicketId),
                    SubTypeName = ticket.SubTypeName,
                    SupportPlanId = 1,
                    SupportPlanName = "Standard support"
                };
            });

            // SendChatMessageApiCall: body ChatModel (a TicketNotes). Text, GIF or link URL, or a file as "name,base64".
            // On a new ticket (TicketId 0 or less) the ticket is created and the answer is a list: the note and the desk's
            // acknowledgement; on an existing ticket the answer is the stored note; IsEdit with a ChatId changes one's own text.
            MapTicket(app, store, "POST", "/api/CustomerTicket/SendChatMessage", async c =>
            {
                var posted = await c.Body<TicketNotes>();
                if (posted == null)
                    return Results.BadRequest("No message was sent.");
                return posted.TicketId > 0 ? OnExistingTicket(c, posted) : OnNewTicket(c, posted);
            });

            // GetInvoiceTicketInitDataApiCall: ?trackingId=; the ticket types to choose from and the shipment's details.
            MapTicket(app, store, "GET", "/api/InvoiceTicket/GetInvoiceTicketInitData", c =>
            {
                int trackingId = IntQuery(c, "trackingId", 0);
                Shipment shipment = null;
                if (trackingId > 0)
                {
                    shipment = c.Store.Data.Shipments.FirstOrDefault(s => s.id == trackingId && s.customer_id == c.Account.Id);
                    if (shipment == null)
                        return Results.NotFound("No shipment " + trackingId + " was found for this account.");
                }
                var details = new InvoiceTicketDetails
                {
                    TicketTypeList = Copy(c.Store.Data.TicketTypes),
                    TrackingHistoryId = trackingId,
                    AttachedFile = new List<string>(),
                    AttachedFileName = new List<string>()
                };
                if (shipment != null)
                {
                    ShipmentEvent delivered = shipment.is_shipment_delivered == true ? shipment.events.OrderBy(e => e.date).LastOrDefault() : null;
                    details.Address = string.Join(", ", new[] { shipment.destination_address, shipment.destination_city, shipment.destination_country }.Where(s => !string.IsNullOrEmpty(s)));
                    details.InputWeight = shipment.total_weight;
                    details.InputWeightUnit = "KG";
                    details.InputDimension = shipment.package_dimensions ?? "";
                    details.AuditedWeight = Math.Max(shipment.total_weight, shipment.total_dim_weight);
                    details.AuditedWeightUnit = "KG";
                    details.AuditedDimension = shipment.package_dimensions ?? "";
                    details.CollectionDate = shipment.bookedin_date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                    details.ServiceType = shipment.service_type;
                    details.ServiceId = (short)(shipment.service_id ?? 0);
                    details.Carrier = shipment.carrier;
                    details.ActDeliveryDate = delivered?.date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture) ?? "";
                    details.EstDeliveryDate = delivered == null ? "" : details.ActDeliveryDate;
                    details.TrackingNumber = shipment.master_tracking_no;
                    details.TicketId = Mine(c).Where(t => t.TrackingId == trackingId).OrderByDescending(LastActivity).Select(t => t.TicketId).FirstOrDefault();
                }
                return details;
            });

            // HideShowTicketApiCall: ?ticketId=; hides a shown ticket or shows a hidden one. true when done.
            MapTicket(app, store, "POST", "/api/CustomerTicket/HideShowTicket", c =>
            {
                Ticket ticket = Mine(c).FirstOrDefault(t => t.TicketId == LongQuery(c, "ticketId", 0));
                if (ticket == null)
                    return false;
                ticket.IsHidden = !ticket.IsHidden;
                return true;
            });

            // GetTicketNotificationsApiCall: body NotificationFilter {PageNumber (from 1), PageSize}; newest first.
            MapTicket(app, store, "POST", "/api/TicketNotification/GetTicketNotifications", async c =>
            {
                var filter = await c.Body<NotificationFilter>() ?? new NotificationFilter { PageNumber = 1 };
                if (filter.PageNumber < 1 || filter.PageSize < 1 || filter.PageSize > 100)
                    return Results.BadRequest("PageNumber starts at 1 and PageSize is 1 to 100.");
                return Copy(c.Store.Data.Notifications
                    .Where(n => n.CustomerId == c.Account.Id)
                    .OrderByDescending(n => n.dateValue)
                    .Skip((filter.PageNumber - 1) * filter.PageSize)
                    .Take(filter.PageSize)
                    .ToList());
            });

            // SaveTicketNotificationStatusApiCall: body List<TicketNotes>; each (TicketId, ChatId) takes the posted NotificationStatus.
            // All or nothing: false when one of them is not this account's notification.
            MapTicket(app, store, "POST", "/api/TicketNotification/SaveTicketNotificationStatus", async c =>
            {
                var posted = await c.Body<List<TicketNotes>>();
                if (posted == null || posted.Count == 0)
                    return false;
                var found = posted.Select(p => (posted: p, stored: c.Store.Data.Notifications.FirstOrDefault(n =>
                    n.CustomerId == c.Account.Id && n.TicketId == p.TicketId && n.ChatId == p.ChatId))).ToList();
                if (found.Any(f => f.stored == null || !Enum.IsDefined(typeof(NotificationStatus), f.posted.NotificationStatus)))
                    return false;
                foreach (var f in found)
                    f.stored.NotificationStatus = f.posted.NotificationStatus;
                return true;
            });
        }

        /// <summary>Splits the ticket query's Authorization={ref id}_{culture} and checks that the culture is a culture name.</summary>
        public static bool TryReadQueryAuth(string value, out string refId, out string culture, out string problem)
        {
            refId = culture = problem = null;
            int split = (value ?? "").LastIndexOf('_');
            if (split <= 0 || split == value.Length - 1)
            {
                problem = "The Authorization query must be {user ref id}_{culture}.";
                return false;
            }
            refId = value.Substring(0, split);
            culture = value.Substring(split + 1);
            if (IsCultureName(culture))
                return true;
            problem = "Unknown culture '" + culture + "' in the Authorization query.";
            return false;
        }

        /// <summary>A known culture name such as en-GB (only its shape when the machine has no culture data).</summary>
        private static bool IsCultureName(string name)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(name, "^[A-Za-z]{2,3}(-[A-Za-z0-9]{2,8}){0,2}$"))
                return false;
            try
            {
                CultureInfo.GetCultureInfo(name, predefinedOnly: true);
                return true;
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    CultureInfo.GetCultureInfo("en-GB", predefinedOnly: true);
                    return false;
                }
                catch (CultureNotFoundException)
                {
                    return true;
                }
            }
        }

        /// <summary>A ticket route: the header token (Api.Map) and then the Authorization query must name the same account.</summary>
        private static void MapTicket(WebApplication app, Store store, string verb, string path, Func<Call, Task<object>> handler)
        {
            Api.Map(app, store, verb, path, async c =>
            {
                if (!TryReadQueryAuth(c.Query("Authorization"), out string refId, out _, out string problem))
                    return Api.Json(Api.Fail<object>(ResponseStatusEnum.INVALID_TOKEN, problem), 401);
                if (!string.Equals(refId, c.Account.RefId, StringComparison.OrdinalIgnoreCase))
                    return Api.Json(Api.Fail<object>(ResponseStatusEnum.INVALID_TOKEN, "The Authorization query names another user than the session."), 401);
                return await handler(c);
            });
        }

        private static void MapTicket(WebApplication app, Store store, string verb, string path, Func<Call, object> handler) =>
            MapTicket(app, store, verb, path, c => Task.FromResult(handler(c)));

        private static object OnExistingTicket(Call c, TicketNotes posted)
        {
            Ticket ticket = Mine(c).FirstOrDefault(t => t.TicketId == posted.TicketId);
            if (ticket == null)
                return Results.NotFound("No ticket " + posted.TicketId + " was found for this account.");

            if (posted.IsEdit && posted.ChatId > 0)
            {
                TicketNotes mine = ticket.Notes.FirstOrDefault(n => n.ChatId == posted.ChatId);
                if (mine == null)
                    return Results.NotFound("No message " + posted.ChatId + " on ticket " + ticket.TicketId + ".");
                if (!string.Equals(mine.ChatUserRefId, c.Account.RefId, StringComparison.OrdinalIgnoreCase) || mine.ChatType != ChatType.Text)
                    return Results.BadRequest("Only your own text messages can be edited.");
                if (string.IsNullOrWhiteSpace(posted.Message))
                    return Results.BadRequest("The message is empty.");
                mine.Message = posted.Message.Trim();
                return mine;
            }

            TicketNotes note = NewCustomerNote(c, ticket, posted, out string problem);
            if (note == null)
                return Results.BadRequest(problem);
            // The customer answering reopens a ticket that waited on them or was closed.
            if (ticket.TicketStatus == (int)TicketStatus.Customer || ticket.TicketStatus == (int)TicketStatus.Closed)
                ticket.TicketStatus = (int)TicketStatus.Open;
            ticket.Notes.Add(note);
            c.Store.Hub?.NoteStored(ticket, note, c.Account.RefId);
            return note;
        }

        private static object OnNewTicket(Call c, TicketNotes posted)
        {
            string subject = posted.Subject?.Trim();
            if (string.IsNullOrEmpty(subject))
                return Results.BadRequest("Please enter a subject for the new conversation.");
            Shipment shipment = null;
            if (posted.TrackingId > 0)
            {
                shipment = c.Store.Data.Shipments.FirstOrDefault(s => s.id == posted.TrackingId && s.customer_id == c.Account.Id);
                if (shipment == null)
                    return Results.BadRequest("No shipment " + posted.TrackingId + " was found for this account.");
            }
            TicketTypeDetails subType = c.Store.Data.TicketTypes.FirstOrDefault(t => t.Id == posted.SubTypeId);
            TicketTypes type = subType?.TicketType ?? (posted.ExportedCustomerInvoiceId > 0 ? TicketTypes.Invoice_Queries : TicketTypes.Customer_Service);
            var ticket = new Ticket
            {
                TicketId = c.Store.Data.Tickets.Select(t => t.TicketId).DefaultIfEmpty(7000).Max() + 1,
                CustomerId = c.Account.Id,
                TrackingId = shipment?.id ?? 0,
                Subject = subject,
                TicketType = type.ToString(),
                SubTypeId = subType?.Id ?? 0,
                SubTypeName = subType?.Name ?? (string.IsNullOrWhiteSpace(posted.TicketType) ? null : posted.TicketType.Trim()),
                ExportedCustomerInvoiceId = posted.ExportedCustomerInvoiceId,
                TicketStatus = (int)TicketStatus.Unassigned
            };
            TicketNotes note = NewCustomerNote(c, ticket, posted, out string problem);
            if (note == null)
                return Results.BadRequest(problem);
            c.Store.Data.Tickets.Add(ticket);
            ticket.Notes.Add(note);
            c.Store.Hub?.NoteStored(ticket, note, c.Account.RefId);

            // The desk acknowledges the new ticket (the ticket type's default chat text); the customer is notified of it.
            StaffDetails desk = DeskFor(c.Store, type);
            string text = !string.IsNullOrWhiteSpace(subType?.DefaultChat) ? subType.DefaultChat
                : $"Thank you, we have received your message. Ticket {TicketNumber(ticket.TicketId)} is open and a member of our team will reply shortly.";
            var answer = new List<TicketNotes> { note };
            if (desk != null)
                answer.Add(AddStaffNote(c.Store, ticket, desk, text, note.dateValue.AddSeconds(1)));
            return answer;
        }

        /// <summary>The customer's note as stored: a text, a GIF or link URL, or an uploaded file (kept and served by URL).</summary>
        private static TicketNotes NewCustomerNote(Call c, Ticket ticket, TicketNotes posted, out string problem)
        {
            problem = null;
            ChatType type = posted.ChatType;
            string message = posted.Message?.Trim() ?? "";
            string fileName = null, url = null;
            switch (type)
            {
                case ChatType.Text:
                    if (message.Length == 0)
                        problem = "The message is empty.";
                    break;
                case ChatType.Gif:
                case ChatType.Link:
                    if (!Uri.TryCreate(message, UriKind.Absolute, out Uri link) || (link.Scheme != "http" && link.Scheme != "https"))
                        problem = "A GIF or link message must be an http(s) address.";
                    break;
                case ChatType.File:
                case ChatType.Image:
                case ChatType.FileWithText:
                case ChatType.ImageFileWithText:
                    problem = StoreAttachment(c, ticket, posted, message, out fileName, out url, out type);
                    message = url;
                    break;
                default:
                    problem = "Unknown chat type " + (int)type + ".";
                    break;
            }
            if (problem != null)
                return null;

            return new TicketNotes
            {
                ChatId = NextChatId(c.Store),
                ChatType = type,
                ShowToCustomer = true,
                ChatUserRefId = c.Account.RefId,
                Message = message,
                TicketId = ticket.TicketId,
                Subject = ticket.Subject,
                FileName = fileName,
                AttachedFile = url,
                TrackingId = ticket.TrackingId,
                ProfilePicURL = c.Account.ProfilePicURL,
                SubTypeId = ticket.SubTypeId,
                ExportedCustomerInvoiceId = ticket.ExportedCustomerInvoiceId,
                SenderName = SenderName(c.Account),
                Role = CustomerRole,
                dateValue = DateTime.Now,
                TicketType = ticket.SubTypeName,
                TicketStatus = ticket.TicketStatus,
                CustomerId = c.Account.Id,
                TicketSubType = ticket.SubTypeId
            };
        }

        /// <summary>Decodes "name,base64", checks the type and size, keeps the file and gives its address.</summary>
        private static string StoreAttachment(Call c, Ticket ticket, TicketNotes posted, string message, out string fileName, out string url, out ChatType type)
        {
            fileName = url = null;
            type = posted.ChatType;
            int comma = message.IndexOf(',');
            if (comma <= 0)
                return "An attachment must be sent as \"file name,base64 content\".";
            fileName = Path.GetFileName(message.Substring(0, comma).Trim());
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(message.Substring(comma + 1).Trim());
            }
            catch (FormatException)
            {
                return "The attachment's content is not base64.";
            }
            if (bytes.Length == 0)
                return "The attachment is empty.";
            if (bytes.Length > MaxAttachmentBytes)
                return "The attachment is larger than 8 MB.";
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            bool isImage = ImageExtensions.Contains(extension);
            if (!isImage && !FileExtensions.Contains(extension))
                return "Files of type '" + extension + "' cannot be attached.";
            type = isImage ? ChatType.Image : ChatType.File;
            url = StoredFiles.Put(c, "ticket-" + ticket.TicketId, fileName, bytes, StoredFiles.ContentTypeOf(extension));
            return null;
        }

        /// <summary>Stores a staff member's note on the ticket and notifies the ticket's customer of it.</summary>
        internal static TicketNotes AddStaffNote(Store store, Ticket ticket, StaffDetails staff, string message, DateTime when)
        {
            var note = new TicketNotes
            {
                ChatId = NextChatId(store),
                ChatType = ChatType.Text,
                ShowToCustomer = true,
                ChatUserRefId = staff.UserRefId,
                Message = message,
                TicketId = ticket.TicketId,
                Subject = ticket.Subject,
                TrackingId = ticket.TrackingId,
                ProfilePicURL = staff.ProfilePicture,
                SubTypeId = ticket.SubTypeId,
                ExportedCustomerInvoiceId = ticket.ExportedCustomerInvoiceId,
                SenderName = staff.Name,
                Role = StaffRole,
                dateValue = when,
                TicketType = ticket.SubTypeName,
                TicketStatus = ticket.TicketStatus,
                CustomerId = ticket.CustomerId,
                TicketSubType = ticket.SubTypeId
            };
            ticket.Notes.Add(note);
            TicketNotes notification = JsonConvert.DeserializeObject<TicketNotes>(JsonConvert.SerializeObject(note));
            notification.TicketType = ticket.TicketType;
            notification.NotificationStatus = NotificationStatus.New;
            notification.NotificationType = TicketNotificationType.Replied_to_ticket;
            store.Data.Notifications.Add(notification);
            return note;
        }

        private static object NewConversation(Call c, int ticketType) => new TicketResponseModel
        {
            TicketId = 0,
            Messages = new List<TicketNotes>(),
            StaffMembers = Enum.IsDefined(typeof(TicketTypes), ticketType)
                ? new[] { DeskFor(c.Store, (TicketTypes)ticketType) }.Where(s => s != null).ToList()
                : c.Store.Data.Staff.ToList(),
            ChatUserRefId = c.Account.RefId,
            NotificationCount = UnreadCount(c.Store, c.Account, null),
            SupportPlanId = 1,
            SupportPlanName = "Standard support"
        };

        private static CustomerTicketHistory History(Call c, Ticket ticket)
        {
            Shipment shipment = c.Store.Data.Shipments.FirstOrDefault(s => s.id == ticket.TrackingId);
            List<TicketNotes> notes = Visible(ticket).ToList();
            TicketNotes first = notes.FirstOrDefault(), last = notes.LastOrDefault();
            return new CustomerTicketHistory
            {
                TicketId = ticket.TicketId,
                Carrier = shipment?.carrier,
                Subject = ticket.Subject,
                LatestMessage = last == null ? "" : last.ChatType == ChatType.Text ? last.Message : (last.FileName ?? last.Message),
                TicketNumber = TicketNumber(ticket.TicketId),
                CreatedByName = first?.SenderName,
                CreatedDateTime = first?.dateValue ?? DateTime.MinValue,
                TrackingNumber = shipment?.master_tracking_no,
                TrackingId = ticket.TrackingId,
                IsHidden = ticket.IsHidden,
                NotificationCount = UnreadCount(c.Store, c.Account, ticket.TicketId),
                TicketStatus = ticket.TicketStatus,
                ShowSenderName = last != null && last.Role != CustomerRole,
                isTicketExists = true,
                TicketQueries = notes.Select(n => new ChatMessageModel
                {
                    ChatId = n.ChatId, ChatType = n.ChatType, ShowToCustomer = n.ShowToCustomer, ChatUserRefId = n.ChatUserRefId,
                    Message = n.Message, TicketId = n.TicketId, Subject = n.Subject, FileName = n.FileName, TrackingId = n.TrackingId,
                    ProfilePicURL = n.ProfilePicURL, AttachedFile = n.AttachedFile, SubTypeId = n.SubTypeId, IsInternal = n.IsInternal,
                    SenderName = n.SenderName, UpdatedDate = n.dateValue, SenderId = n.Role == CustomerRole ? n.CustomerId : 0
                }).ToList()
            };
        }

        /// <summary>TicketFilter: All (hidden too), Hidden, Open (shown, not closed), Closed (closed or hidden by the customer), Pre-close (waiting on the customer).</summary>
        private static bool Matches(Ticket ticket, TicketFilter filter) => filter switch
        {
            TicketFilter.All => true,
            TicketFilter.Hidden => ticket.IsHidden,
            TicketFilter.Open => !ticket.IsHidden && ticket.TicketStatus != (int)TicketStatus.Closed,
            TicketFilter.Closed => ticket.IsHidden || ticket.TicketStatus == (int)TicketStatus.Closed,
            TicketFilter.Preclose => !ticket.IsHidden && ticket.TicketStatus == (int)TicketStatus.Customer,
            _ => false
        };

        /// <summary>The search text in the subject, ticket number, shipment's tracking number or carrier, or a message.</summary>
        private static bool Mentions(Store store, Ticket ticket, string text)
        {
            Shipment shipment = store.Data.Shipments.FirstOrDefault(s => s.id == ticket.TrackingId);
            return new[] { ticket.Subject, TicketNumber(ticket.TicketId), ticket.TicketId.ToString(CultureInfo.InvariantCulture), ticket.SubTypeName, shipment?.master_tracking_no, shipment?.carrier }
                .Concat(Visible(ticket).Where(n => n.ChatType == ChatType.Text).Select(n => n.Message))
                .Any(s => s != null && s.Contains(text, StringComparison.OrdinalIgnoreCase));
        }

        private static IEnumerable<Ticket> Mine(Call c) => c.Store.Data.Tickets.Where(t => t.CustomerId == c.Account.Id);

        private static IEnumerable<TicketNotes> Visible(Ticket ticket) =>
            ticket.Notes.Where(n => n.ShowToCustomer && !n.IsInternal).OrderBy(n => n.dateValue).ThenBy(n => n.ChatId);

        private static DateTime LastActivity(Ticket ticket) => ticket.Notes.Select(n => n.dateValue).DefaultIfEmpty(DateTime.MinValue).Max();

        private static int UnreadCount(Store store, Account account, long? ticketId) =>
            store.Data.Notifications.Count(n => n.CustomerId == account.Id && n.NotificationStatus == NotificationStatus.New && (ticketId == null || n.TicketId == ticketId));

        /// <summary>Staff who wrote on the ticket, and the desk that answers its type.</summary>
        private static List<StaffDetails> StaffOf(Store store, Ticket ticket)
        {
            var refs = new HashSet<string>(ticket.Notes.Where(n => n.Role != CustomerRole).Select(n => n.ChatUserRefId), StringComparer.OrdinalIgnoreCase);
            if (Enum.TryParse(ticket.TicketType, out TicketTypes type) && DeskFor(store, type) is StaffDetails desk)
                refs.Add(desk.UserRefId);
            return store.Data.Staff.Where(s => refs.Contains(s.UserRefId)).ToList();
        }

        /// <summary>Invoice queries go to billing (designation 2), everything else to customer service (designation 1).</summary>
        private static StaffDetails DeskFor(Store store, TicketTypes type)
        {
            int designation = type == TicketTypes.Invoice_Queries || type == TicketTypes.Credit_Controller ? 2 : 1;
            return store.Data.Staff.FirstOrDefault(s => s.DesignationId == designation) ?? store.Data.Staff.FirstOrDefault();
        }

        private static long NextChatId(Store store) =>
            store.Data.Tickets.SelectMany(t => t.Notes).Select(n => n.ChatId).DefaultIfEmpty(0).Max() + 1;

        private static string TicketNumber(long ticketId) => "TKT-" + ticketId.ToString(CultureInfo.InvariantCulture);

        private static string SenderName(Account account) =>
            !string.IsNullOrEmpty(account.CustomerDetail?.Name) ? account.CustomerDetail.Name : account.UserName;

        private static int IntQuery(Call c, string key, int fallback) =>
            int.TryParse(c.Query(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : fallback;

        private static long LongQuery(Call c, string key, long fallback) =>
            long.TryParse(c.Query(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : fallback;

        private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
    }
}
