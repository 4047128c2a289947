// Android stand-in: counts the HttpClient requests in flight in this process (System.Net.Http's DiagnosticListener).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;

namespace Android.StandIn
{
    /// <summary>
    /// Counts HTTP requests in flight, for the host's idle check. Long-held SignalR transport requests
    /// (connect/reconnect/poll with a transport query) are not counted: they stay open while the chat is open.
    /// </summary>
    public static class HttpWatch
    {
        private static readonly object Lock = new object();
        private static readonly HashSet<HttpRequestMessage> Requests = new HashSet<HttpRequestMessage>();
        private static IDisposable _subscription;

        public static int InFlight
        {
            get { lock (Lock) return Requests.Count; }
        }

        public static void EnsureStarted()
        {
            lock (Lock)
            {
                if (_subscription != null) return;
                _subscription = DiagnosticListener.AllListeners.Subscribe(new ListenerObserver());
            }
        }

        internal static bool IsLongHeld(HttpRequestMessage request)
        {
            var uri = request?.RequestUri;
            if (uri == null) return false;
            var path = uri.AbsolutePath.TrimEnd('/');
            var query = uri.Query ?? "";
            if (!query.Contains("transport=", StringComparison.OrdinalIgnoreCase)) return false;
            return path.EndsWith("/connect", StringComparison.OrdinalIgnoreCase)
                || path.EndsWith("/reconnect", StringComparison.OrdinalIgnoreCase)
                || path.EndsWith("/poll", StringComparison.OrdinalIgnoreCase);
        }

        private static HttpRequestMessage RequestOf(object payload)
        {
            if (payload == null) return null;
            var property = payload.GetType().GetProperty("Request");
            return property?.GetValue(payload) as HttpRequestMessage;
        }

        private sealed class ListenerObserver : IObserver<DiagnosticListener>
        {
            public void OnCompleted() { }
            public void OnError(System.Exception error) { }
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new EventObserver(), (name, a, b) => true);
            }
        }

        private sealed class EventObserver : IObserver<KeyValuePair<string, object>>
        {
            public void OnCompleted() { }
            public void OnError(System.Exception error) { }
            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    var request = RequestOf(value.Value);
                    if (request == null || IsLongHeld(request)) return;
                    lock (Lock) Requests.Add(request);
                }
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    var request = RequestOf(value.Value);
                    if (request == null) return;
                    lock (Lock) Requests.Remove(request);
                }
            }
        }
    }
}
