// Stripe stand-in: billing is not reachable here, so this answers the few Stripe endpoints the
// code calls with well-formed objects built from the request, and nothing is ever paid: payment
// and setup intents stay requires_payment_method, charges are declined (402 card_declined).
// No key, date or setting changes that. Listens on --urls (default http://127.0.0.1:12111).
var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:12111");
var app = builder.Build();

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
static IResult Declined(string chargeId) => Results.Json(new
{
    error = new { type = "card_error", code = "card_declined", decline_code = "generic_decline", charge = chargeId, message = "Your card was declined." }
}, statusCode: 402);

app.MapGet("/v1/customers", () => Results.Json(new { @object = "list", url = "/v1/customers", has_more = false, data = Array.Empty<object>() }));
app.MapPost("/v1/customers", async (HttpRequest r) => { var f = await Form(r); return Results.Json(Customer(NewId("cus"), F(f, "email"), F(f, "description"))); });
app.MapPost("/v1/payment_intents", async (HttpRequest r) => Results.Json(Intent(NewId("pi"), "payment_intent", await Form(r))));
app.MapGet("/v1/payment_intents/{id}", (string id) => Results.Json(Intent(id, "payment_intent", new())));
app.MapPost("/v1/setup_intents", async (HttpRequest r) => Results.Json(Intent(NewId("seti"), "setup_intent", await Form(r))));
app.MapGet("/v1/setup_intents/{id}", (string id) => Results.Json(Intent(id, "setup_intent", new())));
app.MapPost("/v1/charges", async (HttpRequest r) => { await Form(r); return Declined(NewId("ch")); });
app.Run();
