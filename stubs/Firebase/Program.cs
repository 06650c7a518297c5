// Firebase stand-in: Firebase cannot be reached here. This answers the two uses the code makes of it.
// Realtime database: PUT/PATCH/GET on "<path>.json" keep a real JSON tree in memory (PUT sets the
// value at the path, PATCH merges the named children into it, GET reads it back, null when absent).
// Push: POST /fcm/send takes a message with "to" and keeps it; GET /fcm/send lists the kept messages.
// Listens on --urls (default http://127.0.0.1:9000).
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:9000");
var app = builder.Build();
var store = new JsonObject { ["root"] = new JsonObject() };
var pushes = new JsonArray();

static async Task<JsonNode> Body(HttpRequest r) => JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync());
static IResult Error(string message) => Results.Json(new { error = message }, statusCode: 400);
static IResult Json(JsonNode node) => Results.Content(node?.ToJsonString() ?? "null", "application/json");

JsonNode Find(string[] keys)
{
    JsonNode node = store;
    foreach (var key in keys) node = (node as JsonObject)?[key];
    return node;
}

// The object that holds the last key of the path, made on the way when it does not exist yet.
JsonObject Parent(string[] keys)
{
    var node = store;
    foreach (var key in keys[..^1])
    {
        if (node[key] is not JsonObject child) node[key] = child = new JsonObject();
        node = child;
    }
    return node;
}

app.MapPost("/fcm/send", async (HttpRequest r) =>
{
    JsonNode message;
    try { message = await Body(r); } catch (JsonException) { return Error("The body is not JSON."); }
    if (message is not JsonObject || string.IsNullOrEmpty((string)message["to"])) return Error("Missing registration token (to).");
    var id = "0:" + Guid.NewGuid().ToString("N");
    message["message_id"] = id;
    lock (store) pushes.Add(message);
    return Results.Json(new { success = 1, failure = 0, results = new[] { new { message_id = id } } });
});
app.MapGet("/fcm/send", () => { lock (store) return Json(pushes); });

app.MapMethods("/{**path}", new[] { "GET", "PUT", "PATCH" }, async (HttpRequest r) =>
{
    var path = r.Path.Value;
    if (!path.EndsWith(".json")) return Error("Paths end in .json.");
    var keys = path[..^5].Split('/', StringSplitOptions.RemoveEmptyEntries).Prepend("root").ToArray();
    if (r.Method == "GET") lock (store) return Json(Find(keys));
    JsonNode value;
    try { value = await Body(r); } catch (JsonException) { return Error("The body is not JSON."); }
    if (r.Method == "PATCH" && value is not JsonObject) return Error("PATCH takes a JSON object of children.");
    lock (store)
    {
        var parent = Parent(keys);
        if (r.Method == "PUT") parent[keys[^1]] = value;
        else
        {
            if (parent[keys[^1]] is not JsonObject target) parent[keys[^1]] = target = new JsonObject();
            foreach (var (key, child) in ((JsonObject)value).ToList()) target[key] = child?.DeepClone();
        }
        return Json(value);
    }
});
app.Run();
