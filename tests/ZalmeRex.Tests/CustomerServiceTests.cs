/*
 * Drives the app end to end through an AppSession and checks the help desk: new tickets, messages
 * from both sides, gifs, attachments, drafts, hiding, searching, notifications and push messages.
 * Each test makes its own session and sends text commands such as tap, type, enter, select, menu,
 * back and wait through Do. It then asserts on the returned screen text and, where the effect must
 * persist, on the server store's tickets. Items and Item turn screen text into list entries. The
 * tests count on the session's starting data, such as three tickets with TKT-7001 first in the
 * Help list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DortaRen.Admin;
using Xunit;
using ZalmeRex.Server;

namespace ZalmeRex.Tests
{
    public class CustomerServiceTests
    {
        /// <summary>
        /// The subject of ticket 7001. It is reused where the hidden list is checked and where a
        /// notification opens that ticket.
        /// </summary>
        private const string CustomsSubject = "Customs documents for JD014600006281234502";

        /// <summary>Logs in and opens the Help tab: the ticket list, newest activity first (TKT-7001 on top).</summary>
        private static string OpenHelp(AppSession app)
        {
            // The tests depend on this order: a session must log in before the start button leads
            // to the tabs.
            app.LogIn();
            return app.Do("tap startShippingtBtn", "tap helpTab");
        }

        /// <summary>Index and text of the first item of <paramref name="list"/> that shows <paramref name="text"/>.</summary>
        private static (int Index, string Text) Item(string screen, string list, string text) =>
            Items(screen, list).Select((t, i) => (i, t)).First(x => x.t.Contains(text));

        /// <summary>
        /// Reads the entries of a named list from screen text. It finds the first line whose
        /// trimmed text starts with the list name and a space, then keeps reading while lines are
        /// indented deeper than that line. A deeper line starting with [ opens a new empty entry.
        /// Every other deeper line is trimmed and appended, with a newline, to the latest entry. An
        /// empty list returns no entries. If the name is missing, start is -1 and indexing fails. A
        /// deeper line before the first [ also fails, on items[^1].
        /// </summary>
        private static List<string> Items(string screen, string list)
        {
            string[] lines = screen.Split('\n');
            int start = Array.FindIndex(lines, l => l.TrimStart().StartsWith(list + " "));
            // Depth counts leading whitespace, so lines nested inside an entry stay part of that
            // entry rather than ending the list.
            int depth = lines[start].Length - lines[start].TrimStart().Length;
            var items = new List<string>();
            for (int i = start + 1; i < lines.Length && lines[i].Length - lines[i].TrimStart().Length > depth; i++)
            {
                if (lines[i].Trim().StartsWith("[")) items.Add("");
                else items[^1] += lines[i].Trim() + "\n";
            }
            return items;
        }

        /// <summary>
        /// Looks a ticket up by id directly in the server's store. Single throws if no ticket or
        /// more than one ticket matches.
        /// </summary>
        private static Ticket TicketOf(AppSession app, long id) => app.Server.Store.Data.Tickets.Single(t => t.TicketId == id);

        [Fact]
        public void NewChatNeedsASubjectAndThenShowsInTheList()
        {
            using var app = new AppSession();
            OpenHelp(app);

            // Sending before a subject is given must show the subject prompt and create nothing,
            // so the store still holds its three tickets.
            app.Do("tap newConversationBtnContainer", "type messageET Where is my refund?", "tap sendMessageOptionsIconTV");
            Assert.Contains("message TextView \"Please enter a subject.\"", app.Screen);
            Assert.Equal(3, app.Server.Store.Data.Tickets.Count);

            // OK dismisses the prompt. The subject is typed and confirmed with enter before
            // sending, and the new ticket is expected to be TKT-7004.
            app.Do("tap OK", "type et_subject_input_value Refund for order 88", "enter et_subject_input_value", "tap sendMessageOptionsIconTV");
            Assert.Contains("chatMessageRightTV TextView \"Where is my refund?\"", app.Screen);
            Assert.Contains("Ticket TKT-7004 is open", app.Screen);

            // With filter option 2, the new ticket is expected first in the list. Its row shows
            // the subject and the ticket number.
            var first = Items(app.Do("back", "select filterOptionsSpinner 2"), "ticketHistoryRV")[0];
            Assert.Contains("tv_subject TextView \"Refund for order 88\"", first);
            Assert.Contains("#TKT-7004 Created by Dana Morgan", first);
        }

        [Fact]
        public void EmptyMessageIsNotSent()
        {
            using var app = new AppSession();
            OpenHelp(app);
            // Tapping a list with an index opens that row. Row 0 is TKT-7001, whose conversation
            // starts with three entries.
            app.Do("tap ticketHistoryRV 0");
            Assert.Contains("chatConversationRV RecyclerView (3 items)", app.Screen);

            // Neither the send button nor enter on an empty box may add anything. The conversation
            // stays at three entries, and the server ticket keeps its two notes.
            app.Do("tap sendMessageOptionsIconTV", "enter messageET");
            Assert.Contains("chatConversationRV RecyclerView (3 items)", app.Screen);
            Assert.Equal(2, TicketOf(app, 7001).Notes.Count);
        }

        [Fact]
        public void DeskReplyArrivesThroughTheHub()
        {
            using var app = new AppSession();
            OpenHelp(app);
            app.Do("tap ticketHistoryRV 0");
            // Polls up to 100 times, 50 ms apart (about five seconds), until the hub reports
            // WO1001 as connected. Only then is the staff reply sent.
            for (int i = 0; i < 100 && !app.Server.Store.Hub.ConnectedRefIds.Contains("WO1001"); i++) Thread.Sleep(50);

            Assert.NotNull(app.Server.Store.StaffReply(7001, "CS-17", "DHL customs have your invoice now."));
            // The same five-second bound applies while waiting for the reply text to reach the
            // screen. Each wait command re-reads the screen.
            for (int i = 0; i < 100 && !app.Do("wait").Contains("DHL customs have your invoice now."); i++) Thread.Sleep(50);

            // Item finds the reply's entry in the conversation. A desk reply is expected on the
            // left, labelled as coming from customer service.
            var reply = Item(app.Screen, "chatConversationRV", "DHL customs have your invoice now.").Text;
            Assert.Contains("profileNameTV TextView \"Alex (Customer service) - ", reply);
            Assert.Contains("chatMessageLeftTV", reply);
        }

        [Fact]
        public void GifSearchFindsACatalogueGifAndSendsIt()
        {
            using var app = new AppSession();
            OpenHelp(app);
            app.Do("tap ticketHistoryRV 0", "tap gifOptionIconTV");
            // The gif picker opens with six catalogue entries, and searching for cat narrows it to
            // one.
            Assert.Contains("gifRV RecyclerView (6 items)", app.Screen);

            app.Do("type gifSerachET cat", "enter gifSerachET");
            Assert.Contains("gifRV RecyclerView (1 items)", app.Screen);
            Assert.Contains("src=gif:https://media.giphy.com/media/zrx04happy/giphy.gif", app.Screen);

            // Picking the gif closes the picker, shows the gif as the user's own message, and
            // stores a note of type Gif on the ticket.
            app.Do("tap gifRV 0");
            Assert.DoesNotContain("gifRV", app.Screen);
            Assert.Contains("chatGiftRightImgView ImageView src=gif:https://media.giphy.com/media/zrx04happy/giphy.gif", app.Screen);
            Assert.Equal(ChatType.Gif, TicketOf(app, 7001).Notes.Last().ChatType);

            // The sent gif's position is read from the screen, not fixed, because it depends on
            // how many messages come before it. Tapping it opens the full-screen view.
            app.Do("tap chatConversationRV " + Item(app.Screen, "chatConversationRV", "zrx04happy").Index);
            Assert.Contains("fullScreenImgView ImageView src=gif:https://media.giphy.com/media/zrx04happy/giphy.gif", app.Screen);
        }

        [Fact]
        public void AttachmentOfAnAllowedTypeIsSentAndOpens()
        {
            // Writes one file of a type the app rejects (.txt) and one it accepts (.pdf) into a
            // fresh temporary directory. The file command supplies the chosen path.
            string dir = Directory.CreateTempSubdirectory("zalmerex-files").FullName;
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "text");
            File.WriteAllText(Path.Combine(dir, "invoice.pdf"), "%PDF-1.4");
            using var app = new AppSession();
            OpenHelp(app);

            // The .txt file must be refused with a dialog before anything is sent.
            app.Do("tap ticketHistoryRV 0", "tap attachmentOptionsIconTV", "file " + Path.Combine(dir, "notes.txt"));
            Assert.Contains("message TextView \"This file type is not allowed.\"", app.Screen);

            app.Do("tap OK", "tap attachmentOptionsIconTV", "file " + Path.Combine(dir, "invoice.pdf"));
            var sent = Item(app.Screen, "chatConversationRV", "invoice.pdf");
            Assert.Contains("rightAttachmentIconTV TextView \"Attachment\"", sent.Text);

            // Tapping the sent attachment is expected to log an open-in-another-app entry naming
            // the file and its application/pdf type.
            Assert.Contains("> open in other app: ", app.Do("tap chatConversationRV " + sent.Index));
            Assert.Contains("invoice.pdf (application/pdf)", app.Screen);
        }

        [Fact]
        public void UnsentTextComesBackAsDraftUntilItIsSent()
        {
            using var app = new AppSession();
            OpenHelp(app);
            // Text typed and then left with back is kept as a draft. It refills the message box
            // when the same ticket is opened again.
            app.Do("tap ticketHistoryRV 0", "type messageET Half written", "back", "tap ticketHistoryRV 0");
            Assert.Contains("messageET GifSupportEditText \"Half written\"", app.Screen);

            // Disposing and restarting the phone checks that the draft is stored on the device and
            // not only held by the running screens. After the restart, Help must be reached again.
            app.Phone.Dispose();
            app.Phone.Start();
            app.Do("tap helpTab", "tap ticketHistoryRV 0");
            Assert.Contains("messageET GifSupportEditText \"Half written\"", app.Screen);

            // Once the draft is sent it shows as the user's message, and on return the box shows
            // only its hint.
            app.Do("tap sendMessageOptionsIconTV", "back", "tap ticketHistoryRV 0");
            Assert.Contains("chatMessageRightTV TextView \"Half written\"", app.Screen);
            Assert.Contains("messageET GifSupportEditText hint=\"Type a message\"", app.Screen);
        }

        [Fact]
        public void ConversationIsHiddenAfterConfirmingAndShownAgain()
        {
            using var app = new AppSession();
            OpenHelp(app);
            // The menu entry asks for confirmation first. Cancel keeps the ticket visible, and the
            // menu still offers Hide.
            app.Do("tap ticketHistoryRV 0", "menu menu_location");
            Assert.Contains("Do you want to hide this conversation from conversation list?", app.Screen);
            Assert.Contains("tv_shared_menu TextView \"Hide conversation\"", app.Do("tap Cancel"));
            Assert.False(TicketOf(app, 7001).IsHidden);

            // OK sets IsHidden on the server and turns the menu entry into Show. Filter option 1
            // then lists only this ticket.
            Assert.Contains("tv_shared_menu TextView \"Show conversation\"", app.Do("menu menu_location", "tap OK"));
            Assert.True(TicketOf(app, 7001).IsHidden);
            var hidden = Items(app.Do("back", "select filterOptionsSpinner 1"), "ticketHistoryRV");
            Assert.Contains(CustomsSubject, Assert.Single(hidden));

            // Choosing the entry on a hidden ticket shows it again at once, with no dialog.
            // Switching the filter to 0 and back to 1 reloads the hidden list, which must now be
            // empty.
            app.Do("tap ticketHistoryRV 0", "menu menu_location");
            Assert.Contains("tv_shared_menu TextView \"Hide conversation\"", app.Screen);
            Assert.False(TicketOf(app, 7001).IsHidden);
            Assert.Contains("noDataMsgTV CustomTextView \"No tickets found.\"", app.Do("back", "select filterOptionsSpinner 0", "select filterOptionsSpinner 1"));
        }

        [Fact]
        public void TicketListIsSearchedAndFiltered()
        {
            using var app = new AppSession();
            Assert.Equal(3, Items(OpenHelp(app), "ticketHistoryRV").Count);

            // A shipment's details open over the list; Back finds the list as it was
            Assert.Contains("tx_id_awb_number TextView \"JD014600006281234502\"", app.Do("tap iv_trackingOrderLocation#0"));
            // Back from the shipment details must leave all three tickets listed.
            Assert.Equal(3, Items(app.Do("back"), "ticketHistoryRV").Count);

            // The search is applied on enter and matches text in a ticket, leaving one row.
            var found = Items(app.Do("type searchET neighbour", "enter searchET"), "ticketHistoryRV");
            Assert.Contains("Parcel left with a neighbour", Assert.Single(found));

            // Typing an empty value clears the search before filter option 4 is chosen. That
            // filter leaves only the invoice question ticket.
            var preClose = Items(app.Do("type searchET ", "select filterOptionsSpinner 4"), "ticketHistoryRV");
            Assert.Contains("Question about invoice INV-9002", Assert.Single(preClose));
        }

        [Fact]
        public void NotificationMarkedReadStaysRead()
        {
            using var app = new AppSession();
            app.LogIn();
            app.Do("tap startShippingtBtn", "menu notificationsMenuItem");
            var row = Item(app.Screen, "notifications_rv", "Please upload the invoice here");
            // The row's background tells read from unread: white before marking, alabaster after.
            Assert.Contains("LinearLayout bg=@color/white", row.Text);

            // FindLastIndex searches backwards from the row's index for the nearest entry that
            // holds a markAllAsReadTV, meaning the group heading above the row. That index selects
            // which mark-all control to tap.
            int group = Items(app.Screen, "notifications_rv").FindLastIndex(row.Index, t => t.Contains("markAllAsReadTV"));
            app.Do("tap markAllAsReadTV#" + group);
            Assert.Contains("LinearLayout bg=@color/alabaster", Item(app.Screen, "notifications_rv", "Please upload the invoice here").Text);

            // Closing and reopening the notifications reloads them, so the read state must have
            // been kept, not just redrawn.
            app.Do("back", "menu notificationsMenuItem");
            row = Item(app.Screen, "notifications_rv", "Please upload the invoice here");
            Assert.Contains("LinearLayout bg=@color/alabaster", row.Text);

            // Tapping the notification is expected to open the ticket it refers to, with that
            // ticket's subject in the subject field.
            Assert.Contains("et_subject_input_value EditText \"" + CustomsSubject + "\"", app.Do("tap notifications_rv " + row.Index));
        }

        [Fact]
        public void PushMessageIsShownByTheApp()
        {
            using var app = new AppSession();
            app.LogIn();
            // The push text holds a title and a message separated by a bar. The app is expected to
            // show them as a dialog that OK closes.
            app.Do("tap startShippingtBtn", "push Parcel delayed | Your DHL parcel is held at customs");
            Assert.Contains("title TextView \"Parcel delayed\"", app.Screen);
            Assert.Contains("message TextView \"Your DHL parcel is held at customs\"", app.Screen);
            Assert.DoesNotContain("== dialog", app.Do("tap OK"));
        }

        [Fact]
        public void ShipmentTicketIsRaisedFromTrackingDetails()
        {
            using var app = new AppSession();
            app.LogIn();
            // trackingNumberTV#1 opens the second exception's tracking details. Its chat menu
            // finds no tickets yet and says so in a dialog.
            app.Do("tap startShippingtBtn", "tap trackingNumberTV#1", "menu menu_item_chat");
            Assert.Contains("message TextView \"No tickets found.\"", app.Screen);

            // Ticket type option 1 is expected to be Damaged or missing goods, and proceeding
            // shows that type on the new-ticket form.
            app.Do("tap OK", "tap newConversationBtnContainer", "select ticketTypeSpinner 1", "tap proceedBtnContainer");
            Assert.Contains("tv_type_value TextView \"Damaged or missing goods\"", app.Screen);
            app.Do("type et_subject_input_value Box arrived crushed", "enter et_subject_input_value",
                "type messageET The box was crushed on arrival", "tap sendMessageOptionsIconTV");
            // Sending this first message is expected to bring a prompt asking for photos of the
            // parcel.
            Assert.Contains("Please attach photos of the parcel", app.Screen);

            // The test takes the store's last ticket as the one just created, and checks its
            // subject and sub-type name.
            var ticket = app.Server.Store.Data.Tickets.Last();
            Assert.Equal(("Box arrived crushed", "Damaged or missing goods"), (ticket.Subject, ticket.SubTypeName));

            // After stepping back out and reopening the chat menu, the shipment's single ticket is
            // listed with its tracking number. The new-conversation button is no longer offered.
            var list = app.Do("back", "back", "back", "menu menu_item_chat");
            Assert.DoesNotContain("newConversationBtnContainer", list);
            var item = Assert.Single(Items(list, "ticketsRV"));
            Assert.Contains("tv_trackingNumber TextView \"794612345671\"", item);

            // The list's hide action hides the ticket directly, with no confirmation, and relabels
            // itself Unhide.
            Assert.Contains("tv_hideActionIcon TextView \"Unhide\"", app.Do("tap tv_hideActionIcon#0"));
            Assert.True(ticket.IsHidden);
        }

        [Fact]
        public void TrackingDetailsHaveNoChatWithoutTicketing()
        {
            using var app = new AppSession();
            // Ticketing is turned off on the demo account before login, so the tracking details
            // must come without a chat menu.
            app.Server.Store.AccountByUserName("demo").IsTicketingAllowed = false;
            app.LogIn();
            app.Do("tap startShippingtBtn", "tap trackingNumberTV#1");
            Assert.Contains("tx_id_awb_number TextView \"794612345671\"", app.Screen);
            Assert.DoesNotContain("menu_item_chat", app.Screen);
        }
    }
}
