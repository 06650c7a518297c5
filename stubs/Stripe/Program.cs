// Stripe stand-in: billing is not reachable here, so this answers the few Stripe endpoints the
// code calls with well-formed objects built from the request, and nothing is ever paid: payment
// and setup intents stay requires_payment_method, checkout sessions stay unpaid, charges are
// declined (402 card_declined). No key, date or setting changes that. Customers and accounts it
// creates are kept in memory and listed back (customers by the email asked for). It also answers
// the key route the code asks for its keys, with the test keys of its settings ("TestKeys").
// Listens on --urls (default http://127.0.0.1:12111).
using System.Collections.Concurrent;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:12111");
var app = builder.Build();
var customers = new ConcurrentStack<(string Email, object Body)>();
var accounts = new ConcurrentStack<(string Email, object Body)>();

static string NewId(string prefix) => prefix + "_" + Guid.NewGuid().ToString("N")[..24];
static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
static async Task<Dictionary<string, string>> Form(HttpRequest r) =>
    r.HasFormContentType ? (await r.ReadFormAsync()).ToDictionary(k => k.Key, v => v.Value.ToString()) : new();
static string F(Dictionary<string, string> f, string k) => f.TryGetValue(k, out var v) ? v : null;
static long L(Dictionary<string, string> f, string k) => long.TryParse(F(f, k), out var v) ? v : 0;
static object Customer(string id, string email, string description) =>
    new { id, @object = "customer", email, description, created = Now(), livemode = false, metadata = new { } };
static object Intent(string id, string kind, Dictionary<string, string> f) => new
{
    id, @object = kind, amount = L(f, "amount"), currency = F(f, "currency") ?? "usd", customer = F(f, "customer"),
    payment_method = F(f, "payment_method"), status = "requires_payment_method", client_secret = id + "_secret_" + Guid.NewGuid().ToString("N")[..12],
    created = Now(), livemode = false, metadata = new { }
};
static object Kept(ConcurrentStack<(string Email, object Body)> kept, string email, object body)
{
    kept.Push((email, body));
    return body;
}
static IResult List(string url, IEnumerable<object> data) => Results.Json(new { @object = "list", url, has_more = false, data });
static IResult Declined(string chargeId) => Results.Json(new
{
    error = new { type = "card_error", code = "card_declined", decline_code = "generic_decline", charge = chargeId, message = "Your card was declined." }
}, statusCode: 402);

app.MapGet("/v1/customers", (string email) => List("/v1/customers", customers.Where(c => email == null || c.Email == email).Select(c => c.Body)));
app.MapPost("/v1/customers", async (HttpRequest r) => { var f = await Form(r); return Results.Json(Kept(customers, F(f, "email"), Customer(NewId("cus"), F(f, "email"), F(f, "description")))); });
app.MapGet("/v1/accounts", () => List("/v1/accounts", accounts.Select(a => a.Body)));
app.MapPost("/v1/accounts", async (HttpRequest r) =>
{
    var f = await Form(r);
    return Results.Json(Kept(accounts, F(f, "email"), new
    {
        id = NewId("acct"), @object = "account", email = F(f, "email"), type = F(f, "type"), business_type = F(f, "business_type"),
        charges_enabled = false, payouts_enabled = false, details_submitted = false, created = Now(), metadata = new { }
    }));
});
app.MapPost("/v1/checkout/sessions", async (HttpRequest r) =>
{
    var f = await Form(r);
    long total = 0;
    for (var i = 0; f.ContainsKey($"line_items[{i}][quantity]"); i++)
        total += L(f, $"line_items[{i}][price_data][unit_amount]") * L(f, $"line_items[{i}][quantity]");
    return Results.Json(new
    {
        id = NewId("cs_test"), @object = "checkout.session", amount_subtotal = total, amount_total = total,
        currency = F(f, "line_items[0][price_data][currency]"), mode = F(f, "mode"), status = "open", payment_status = "unpaid",
        success_url = F(f, "success_url"), cancel_url = F(f, "cancel_url"), created = Now(), expires_at = Now() + 86400, livemode = false, metadata = new { }
    });
});
app.MapPost("/v1/payment_intents", async (HttpRequest r) => Results.Json(Intent(NewId("pi"), "payment_intent", await Form(r))));
app.MapGet("/v1/payment_intents/{id}", (string id) => Results.Json(Intent(id, "payment_intent", new())));
app.MapPost("/v1/setup_intents", async (HttpRequest r) => Results.Json(Intent(NewId("seti"), "setup_intent", await Form(r))));
app.MapGet("/v1/setup_intents/{id}", (string id) => Results.Json(Intent(id, "setup_intent", new())));
app.MapPost("/v1/charges", async (HttpRequest r) => { await Form(r); return Declined(NewId("ch")); });
app.MapGet("/api/StripeSubscription/GetStripeKeys/{isLive}", (bool isLive, IConfiguration c) => isLive
    ? Results.NotFound(new { message = "The stand-in has test keys only." })
    : Results.Json(new { stripePublicKey = c["TestKeys:Publishable"], stripeSecretKey = c["TestKeys:Secret"] }));
app.Run();
