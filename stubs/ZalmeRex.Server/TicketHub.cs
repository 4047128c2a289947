// The ZalmeRex server stand-in: the SignalR 2 hub "TicketHub" at /signalr, speaking the protocol of the
// Microsoft.AspNet.SignalR.Client 2.x .NET client (negotiate, connect, reconnect, start, poll, send, ping, abort)
// over the serverSentEvents and longPolling transports (negotiate answers TryWebSockets=false: no WebSockets here).
// The client authenticates with the query Authorization={user ref id}_{culture}: a customer's ref id or a staff member's.
// When a ticket note is stored, addMessage(note) goes to the ticket's other parties that are connected: the customer
// (every connection of the ticket's customer) and the service desk (every staff connection), never to the note's author.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using DortaRen;
using DortaRen.Admin;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalmeRex.Server
{
    public partial class Store
    {
        /// <summary>The ticket hub of the server that runs on this store (null until the hub is mapped).</summary>
        public TicketHub Hub { get; internal set; }
    }

    /// <summary>
    /// Serves the HTTP commands of the SignalR 2 .NET client from one in-memory table of
    /// connections keyed by connection token. NoteStored queues a stored ticket note on each
    /// connection it targets, and the serverSentEvents or longPolling response drains that queue.
    /// Unlike the Microsoft.AspNet.SignalR server, it offers no WebSockets or foreverFrame
    /// transport, no hub method the client can call, and no message bus. A message lives only in
    /// its connection's queue and is gone once drained, whatever messageId a reconnect or poll
    /// sends.
    /// </summary>
    public sealed class TicketHub
    {
        public const string HubName = "TicketHub";
        private const string ServerProtocol = "2.1";
        private static readonly TimeSpan KeepAlive = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan DisconnectTimeout = TimeSpan.FromSeconds(30);
        /// <summary>
        /// A long poll with nothing queued is answered empty after 20 seconds here. Negotiate still
        /// announces a ConnectionTimeout of 110 seconds, which is how long the SignalR server holds
        /// a poll.
        /// </summary>
        private static readonly TimeSpan PollTimeout = TimeSpan.FromSeconds(20);

        private readonly Store _store;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Client> _clients = new Dictionary<string, Client>();
        private readonly CancellationTokenSource _stopping = new CancellationTokenSource();

        /// <summary>One SignalR connection: who it is, the messages waiting for its transport.</summary>
        private sealed class Client
        {
            public string ConnectionId;
            public string Token;
            public string RefId;
            public bool IsStaff;
            public int CustomerId;
            public long Cursor;
            public readonly Queue<JToken> Pending = new Queue<JToken>();
            public readonly SemaphoreSlim Signal = new SemaphoreSlim(0);
            public readonly CancellationTokenSource Aborted = new CancellationTokenSource();
            public int Receivers;
            public bool Started;
            public DateTime LastSeen = DateTime.UtcNow;
        }

        private TicketHub(Store store)
        {
            _store = store;
        }

        public static void Map(WebApplication app, Store store)
        {
            var hub = new TicketHub(store);
            store.Hub = hub;
            app.Lifetime.ApplicationStopping.Register(() => hub._stopping.Cancel());
            // Not through Api.Map: a transport request stays open, and the API's one-request-at-a-time gate must not wait for it.
            app.MapMethods("/signalr/{command}", new[] { "GET", "POST" }, (HttpContext http) => hub.Handle(http));
        }

        /// <summary>The connections open now, as "refId" strings (for tests and the log).</summary>
        public IReadOnlyList<string> ConnectedRefIds
        {
            get { lock (_lock) return _clients.Values.Where(c => !c.Aborted.IsCancellationRequested).Select(c => c.RefId).ToList(); }
        }

        /// <summary>
        /// Sends addMessage(note) to the ticket's other connected parties: the ticket's customer unless the customer wrote it,
        /// and the staff connections other than the author's.
        /// </summary>
        public int NoteStored(Ticket ticket, TicketNotes note, string authorRefId)
        {
            var invocation = new JObject
            {
                ["H"] = HubName,
                ["M"] = "addMessage",
                ["A"] = new JArray(JObject.FromObject(note))
            };
            int sent = 0;
            lock (_lock)
            {
                Purge();
                foreach (Client client in _clients.Values)
                {
                    if (string.Equals(client.RefId, authorRefId, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (!client.IsStaff && client.CustomerId != ticket.CustomerId)
                        continue;
                    client.Pending.Enqueue(invocation);
                    client.Signal.Release();
                    sent++;
                }
            }
            return sent;
        }

        private async Task Handle(HttpContext http)
        {
            string command = http.Request.RouteValues["command"]?.ToString()?.ToLowerInvariant();
            try
            {
                switch (command)
                {
                    case "negotiate": await Negotiate(http); break;
                    case "connect": await Receive(http, reconnecting: false); break;
                    case "reconnect": await Receive(http, reconnecting: true); break;
                    case "poll": await Receive(http, reconnecting: true); break;
                    case "start": await Start(http); break;
                    case "send": await Send(http); break;
                    case "ping": await WriteJson(http, new JObject { ["Response"] = "pong" }); break;
                    case "abort": Abort(http); break;
                    default: await Error(http, 404, "Unknown SignalR command '" + command + "'."); break;
                }
            }
            catch (OperationCanceledException)
            {
                // The client went away, aborted the connection, or the server is stopping.
            }
        }

        private async Task Negotiate(HttpContext http)
        {
            if (!HubsAreKnown(http, out string problem))
            {
                await Error(http, 500, problem);
                return;
            }
            if (!Identify(http, out string refId, out bool isStaff, out int customerId, out problem))
            {
                await Error(http, 403, problem);
                return;
            }
            var client = new Client
            {
                ConnectionId = Guid.NewGuid().ToString(),
                Token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)),
                RefId = refId,
                IsStaff = isStaff,
                CustomerId = customerId
            };
            lock (_lock)
            {
                Purge();
                _clients[client.Token] = client;
            }
            await WriteJson(http, new JObject
            {
                ["Url"] = http.Request.PathBase + "/signalr",
                ["ConnectionToken"] = client.Token,
                ["ConnectionId"] = client.ConnectionId,
                ["KeepAliveTimeout"] = KeepAlive.TotalSeconds * 2,
                ["DisconnectTimeout"] = DisconnectTimeout.TotalSeconds,
                ["ConnectionTimeout"] = 110.0,
                ["TryWebSockets"] = false,
                ["ProtocolVersion"] = Protocol(http),
                ["TransportConnectTimeout"] = 5.0,
                ["LongPollDelay"] = 0.0
            });
        }

        /// <summary>connect / reconnect / poll: serverSentEvents keeps the response open as an event stream; longPolling answers one batch.</summary>
        private async Task Receive(HttpContext http, bool reconnecting)
        {
            Client client = Known(http, out string problem);
            if (client == null)
            {
                await Error(http, 403, problem);
                return;
            }
            string transport = http.Request.Query["transport"].ToString();
            bool isConnect = string.Equals(http.Request.RouteValues["command"]?.ToString(), "connect", StringComparison.OrdinalIgnoreCase);
            using var wait = CancellationTokenSource.CreateLinkedTokenSource(http.RequestAborted, client.Aborted.Token, _stopping.Token);
            lock (_lock) client.Receivers++;
            try
            {
                if (transport == "serverSentEvents")
                {
                    http.Features.Get<IHttpResponseBodyFeature>()?.DisableBuffering();
                    http.Response.ContentType = "text/event-stream";
                    http.Response.Headers.CacheControl = "no-cache";
                    await Event(http, "initialized");
                    if (!reconnecting)
                        await Event(http, Batch(client, new JArray(), initialize: true).ToString(Formatting.None));
                    while (!wait.IsCancellationRequested)
                    {
                        JArray messages = Drain(client);
                        if (messages.Count > 0)
                            await Event(http, Batch(client, messages, initialize: false).ToString(Formatting.None));
                        bool signalled = await client.Signal.WaitAsync(KeepAlive, wait.Token);
                        if (!signalled)
                            await Event(http, "{}");
                    }
                }
                else if (transport == "longPolling")
                {
                    if (isConnect)
                    {
                        await WriteJson(http, Batch(client, Drain(client), initialize: true));
                        return;
                    }
                    JArray messages = Drain(client);
                    if (messages.Count == 0 && await client.Signal.WaitAsync(PollTimeout, wait.Token))
                        messages = Drain(client);
                    await WriteJson(http, Batch(client, messages, initialize: false));
                }
                else
                {
                    await Error(http, 400, "The transport '" + transport + "' is not served here; use serverSentEvents or longPolling.");
                }
            }
            finally
            {
                lock (_lock)
                {
                    client.Receivers--;
                    client.LastSeen = DateTime.UtcNow;
                }
            }
        }

        private async Task Start(HttpContext http)
        {
            Client client = Known(http, out string problem);
            if (client == null)
            {
                await Error(http, 403, problem);
                return;
            }
            lock (_lock) client.Started = true;
            await WriteJson(http, new JObject { ["Response"] = "started" });
        }

        /// <summary>A hub method call from the client: {"H":hub,"M":method,"A":[args],"I":id}. TicketHub has no client-callable method.</summary>
        private async Task Send(HttpContext http)
        {
            Client client = Known(http, out string problem);
            if (client == null)
            {
                await Error(http, 403, problem);
                return;
            }
            // The 2.x client posts "data=..." url-encoded, without always naming the content type.
            using var reader = new StreamReader(http.Request.Body, Encoding.UTF8);
            string body = await reader.ReadToEndAsync();
            string data = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(body.StartsWith('?') ? body : "?" + body).TryGetValue("data", out var value) ? value.ToString() : "";
            JObject call;
            try
            {
                call = JObject.Parse(data);
            }
            catch (JsonException)
            {
                await Error(http, 400, "The send request carries no hub call (form field \"data\").");
                return;
            }
            string id = call.Value<string>("I") ?? "0";
            string hub = call.Value<string>("H") ?? "";
            string method = call.Value<string>("M") ?? "";
            // Every send is answered with SignalR's resolution error for an unknown method or hub,
            // because this hub has no method to invoke. A call that the real server would run and
            // answer with a result always fails here.
            string error = string.Equals(hub, HubName, StringComparison.OrdinalIgnoreCase)
                ? $"'{method}' method could not be resolved. Potential causes: the method does not exist on hub '{HubName}'."
                : $"'{hub}' Hub could not be resolved.";
            await WriteJson(http, new JObject { ["I"] = id, ["E"] = error });
        }

        private void Abort(HttpContext http)
        {
            string token = http.Request.Query["connectionToken"].ToString();
            lock (_lock)
            {
                if (_clients.Remove(token, out Client client))
                    client.Aborted.Cancel();
            }
            http.Response.StatusCode = 200;
        }

        // ---- helpers ----

        private static JObject Batch(Client client, JArray messages, bool initialize)
        {
            var batch = new JObject { ["C"] = "d-" + client.ConnectionId.Substring(0, 8) + "-" + Interlocked.Increment(ref client.Cursor).ToString(CultureInfo.InvariantCulture) };
            if (initialize)
                batch["S"] = 1;
            batch["M"] = messages;
            return batch;
        }

        private JArray Drain(Client client)
        {
            var messages = new JArray();
            lock (_lock)
            {
                while (client.Pending.Count > 0)
                    messages.Add(client.Pending.Dequeue());
                client.LastSeen = DateTime.UtcNow;
            }
            return messages;
        }

        /// <summary>Forgets connections that have had no transport for longer than the disconnect timeout. Call under the lock.</summary>
        private void Purge()
        {
            // Stale connections are dropped only when Negotiate or NoteStored calls this, not on a
            // timed heartbeat as the SignalR server does. Until then an idle connection is not
            // aborted, so ConnectedRefIds still lists it and NoteStored can still queue notes for
            // it.
            DateTime limit = DateTime.UtcNow - DisconnectTimeout - TimeSpan.FromSeconds(5);
            foreach (Client stale in _clients.Values.Where(c => c.Receivers == 0 && c.LastSeen < limit).ToList())
            {
                _clients.Remove(stale.Token);
                stale.Aborted.Cancel();
            }
        }

        /// <summary>The connection named by the request's connectionToken, if its Authorization query still names the same user.</summary>
        private Client Known(HttpContext http, out string problem)
        {
            string token = http.Request.Query["connectionToken"].ToString();
            Client client;
            lock (_lock)
                _clients.TryGetValue(token, out client);
            if (client == null || client.Aborted.IsCancellationRequested)
            {
                problem = "The connection token is not known (negotiate first, or the connection has ended).";
                return null;
            }
            if (!Identify(http, out string refId, out _, out _, out problem) || !string.Equals(refId, client.RefId, StringComparison.OrdinalIgnoreCase))
            {
                problem ??= "The Authorization query does not match the connection.";
                return null;
            }
            return client;
        }

        /// <summary>Reads Authorization={ref id}_{culture}: a customer's ref id or a staff member's, and a culture name.</summary>
        private bool Identify(HttpContext http, out string refId, out bool isStaff, out int customerId, out string problem)
        {
            refId = null;
            isStaff = false;
            customerId = 0;
            if (!TicketRoutes.TryReadQueryAuth(http.Request.Query["Authorization"].ToString(), out string id, out _, out problem))
                return false;
            Api.Gate.Wait();
            try
            {
                Account account = _store.Data.Accounts.FirstOrDefault(a => string.Equals(a.RefId, id, StringComparison.OrdinalIgnoreCase));
                StaffDetails staff = _store.Data.Staff.FirstOrDefault(s => string.Equals(s.UserRefId, id, StringComparison.OrdinalIgnoreCase));
                if (account == null && staff == null)
                {
                    problem = "Unrecognized user identity '" + id + "'.";
                    return false;
                }
                refId = account?.RefId ?? staff.UserRefId;
                isStaff = account == null;
                customerId = account?.Id ?? 0;
                return true;
            }
            finally
            {
                Api.Gate.Release();
            }
        }

        /// <summary>connectionData names the hubs the client uses: only TicketHub is served.</summary>
        private static bool HubsAreKnown(HttpContext http, out string problem)
        {
            problem = null;
            string data = http.Request.Query["connectionData"].ToString();
            if (string.IsNullOrEmpty(data))
                return true;
            try
            {
                foreach (JToken hub in JArray.Parse(data))
                {
                    string name = (hub as JObject)?.Properties().FirstOrDefault(p => string.Equals(p.Name, "name", StringComparison.OrdinalIgnoreCase))?.Value.ToString();
                    if (!string.Equals(name, HubName, StringComparison.OrdinalIgnoreCase))
                    {
                        problem = "'" + name + "' Hub could not be resolved.";
                        return false;
                    }
                }
                return true;
            }
            catch (JsonException)
            {
                problem = "The connectionData query is not valid JSON.";
                return false;
            }
        }

        /// <summary>The protocol both sides speak: the client's, when it is not newer than the server's.</summary>
        private static string Protocol(HttpContext http)
        {
            string asked = http.Request.Query["clientProtocol"].ToString();
            return Version.TryParse(asked, out Version client) && client <= Version.Parse(ServerProtocol) ? asked : ServerProtocol;
        }

        private static async Task Event(HttpContext http, string data)
        {
            await http.Response.WriteAsync("data: " + data + "\n\n", Encoding.UTF8, http.RequestAborted);
            await http.Response.Body.FlushAsync(http.RequestAborted);
        }

        private static Task WriteJson(HttpContext http, JToken value)
        {
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.WriteAsync(value.ToString(Formatting.None), Encoding.UTF8);
        }

        private static Task Error(HttpContext http, int status, string message)
        {
            http.Response.StatusCode = status;
            http.Response.ContentType = "text/plain; charset=utf-8";
            return http.Response.WriteAsync(message, Encoding.UTF8);
        }
    }
}
