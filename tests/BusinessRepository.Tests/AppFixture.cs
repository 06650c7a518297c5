using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Stubs.Smtp;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>
    /// The program as it starts (Program.Build), on a fresh PostgreSQL database with the shipped
    /// schema, sending mail to the SMTP stand-in, Stripe calls to the Stripe stand-in and Firebase calls
    /// (push, and the live feed of the domain "listed") to the Firebase stand-in; "listed" also sees drivers' numbers in full.
    /// </summary>
    public class AppFixture : IAsyncLifetime
    {
        public WebApplication App { get; private set; }
        public SmtpStandIn Smtp { get; private set; }
        public string BaseUrl { get; private set; }
        public string FirebaseUrl { get; private set; }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public async Task InitializeAsync()
        {
            var server = "Host=localhost;Port=5432;Username=postgres;Password=postgres";
            var database = Environment.GetEnvironmentVariable("TEST_DATABASE") ?? "app_test";
            await using (var c = new NpgsqlConnection(server + ";Database=postgres"))
            {
                await c.OpenAsync();
                // WITH (FORCE) ends any sessions still connected, so an open connection does not
                // block the drop. The name from TEST_DATABASE goes in as an unquoted identifier,
                // so PostgreSQL folds it to lower case.
                await new NpgsqlCommand($"DROP DATABASE IF EXISTS {database} WITH (FORCE)", c).ExecuteNonQueryAsync();
                await new NpgsqlCommand($"CREATE DATABASE {database}", c).ExecuteNonQueryAsync();
            }
            // Port 0 lets the listener choose a free port, which is read back through Smtp.Port.
            // The folder name is unique to this fixture, so MailTo sees only mail sent during this
            // run.
            Smtp = new SmtpStandIn(0, Path.Combine(Path.GetTempPath(), "smtp-test-" + Guid.NewGuid().ToString("N")));

            string StandIn(string name, params string[] settings)
            {
                var url = $"http://127.0.0.1:{FreePort()}";
                var dll = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "BusinessRepository.Tests"), Path.Combine("stubs", name)), name + ".dll");
                var entry = Assembly.LoadFrom(dll).EntryPoint;
                _ = Task.Run(() => entry.Invoke(null, new object[] { new[] { "--urls", url }.Concat(settings).ToArray() }));
                return url;
            }
            var stripeUrl = StandIn("Stripe", "--TestKeys:Publishable", "pk_test_fixture", "--TestKeys:Secret", "sk_test_fixture");
            FirebaseUrl = StandIn("Firebase");

            BaseUrl = $"http://127.0.0.1:{FreePort()}";
            App = Program.Build(new[]
            {
                "--urls", BaseUrl,
                "--ConnectionStrings:Default", server + ";Database=" + database,
                "--EmailConfiguration:Port", Smtp.Port.ToString(),
                "--Stripe:ApiBase", stripeUrl,
                "--Stripe:KeysBaseUrl", stripeUrl,
                "--Firebase:DatabaseUrl", FirebaseUrl,
                "--Firebase:PushUrl", FirebaseUrl + "/fcm/send",
                "--Firebase:LiveFeedDomains:0", "listed",
                "--Drivers:FullNumberDomains:0", "listed"
            });
            // The schema is applied between Build and StartAsync, so it is in place before the app
            // accepts any request.
            await Program.ApplySchemaAsync();
            await App.StartAsync();
            using var http = new HttpClient();
            foreach (var url in new[] { stripeUrl + "/v1/customers", FirebaseUrl + "/fcm/send" })
                for (var i = 0; i < 100; i++)
                {
                    try { await http.GetAsync(url); break; }
                    catch (HttpRequestException) { await Task.Delay(100); }
                }
        }

        /// <summary>
        /// Resolves from the given scope, so scoped services come from that scope and required ones
        /// throw when missing.
        /// </summary>
        public T Get<T>(IServiceScope scope) => scope.ServiceProvider.GetRequiredService<T>();

        /// <summary>
        /// The caller owns and disposes the scope; each one gets its own instances of scoped
        /// services.
        /// </summary>
        public IServiceScope Scope() => App.Services.CreateScope();

        /// <summary>The mail the SMTP stand-in kept, waiting a little for it to arrive.</summary>
        public async Task<string> MailTo(string address)
        {
            // Reads every kept file up to 50 times, 100 ms apart (about 5 seconds). It returns the
            // first text containing the address anywhere, in headers or body, or null after the
            // last try. When several messages match, Directory.GetFiles order decides which one is
            // returned.
            for (var i = 0; i < 50; i++)
            {
                foreach (var f in Directory.GetFiles(Smtp.Folder))
                {
                    var text = await File.ReadAllTextAsync(f);
                    if (text.Contains(address)) return text;
                }
                await Task.Delay(100);
            }
            return null;
        }

        public async Task DisposeAsync() => await App.StopAsync();
    }

    /// <summary>
    /// Test classes marked [Collection("app")] share one AppFixture, so setup runs once for all of
    /// them, and xUnit runs those tests one after another rather than in parallel.
    /// </summary>
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
