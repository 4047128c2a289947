// The ZalmeRex server stand-in: start-up, from `dotnet run -- --urls URL` or in-process with ServerHost.Start(url).
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace ZalmeRex.Server
{
    public static class ServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static void Main(string[] args)
        {
            WebApplication app = Build(args, null, null, out _);
            app.Start();
            Console.WriteLine("ZalmeRex server stand-in listening on " + string.Join(", ", Addresses(app)));
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts the server in this process on <paramref name="url"/> (port 0 picks a free port) with a fresh copy of the
        /// seed (seed.json beside the assembly unless <paramref name="seedPath"/> says otherwise). Dispose to stop it.
        /// </summary>
        public static RunningServer Start(string url, string seedPath = null)
        {
            WebApplication app = Build(Array.Empty<string>(), url, seedPath, out Store store);
            app.Start();
            return new RunningServer(app, store, Addresses(app).First());
        }

        private static WebApplication Build(string[] args, string url, string seedPath, out Store store)
        {
            string baseDir = Path.GetDirectoryName(typeof(ServerHost).Assembly.Location);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = baseDir });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (url != null)
                builder.WebHost.UseUrls(url);
            else if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(DefaultUrl);

            WebApplication app = builder.Build();
            store = Store.Load(seedPath ?? Path.Combine(baseDir, "seed.json"));
            AccountRoutes.Map(app, store);
            ProfileRoutes.Map(app, store);
            DashboardRoutes.Map(app, store);
            TicketRoutes.Map(app, store);
            TicketHub.Map(app, store);
            InvoiceRoutes.Map(app, store);
            PaymentRoutes.Map(app, store);
            WalletRoutes.Map(app, store);
            ProductRoutes.Map(app, store);
            SignatureRoutes.Map(app, store);
            QuoteRoutes.Map(app, store);
            ShippingRoutes.Map(app, store);
            TrackingRoutes.Map(app, store);
            return app;
        }

        private static IEnumerable<string> Addresses(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses;
    }

    /// <summary>A server started in-process: its bound address (e.g. http://127.0.0.1:41873), its data and its mail.</summary>
    public sealed class RunningServer : IDisposable
    {
        private readonly WebApplication _app;

        internal RunningServer(WebApplication app, Store store, string address)
        {
            _app = app;
            Store = store;
            Address = address.TrimEnd('/');
        }

        public string Address { get; }
        public Store Store { get; }

        /// <summary>The code (or temporary password) in the last mail sent to <paramref name="email"/>, or null.</summary>
        public string LastCodeMailedTo(string email) =>
            Store.Outbox.LastOrDefault(m => m.StartsWith($"MAIL to {email}:", StringComparison.OrdinalIgnoreCase))?.Split(' ').Last();

        public void Dispose()
        {
            _app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_app).Dispose();
        }
    }
}
