/*
 * The HTTP API over the business layer: POST /api/{service}/{method} calls that method of the
 * service registered under the interface named {service} (e.g. /api/ICourse_Service/CreateCourse).
 * A JSON body holds the arguments by parameter name; a form body holds them as fields and files.
 * The answer is the method's result as JSON, a tuple as an object of its named items.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class Api
{
    public static void Map(WebApplication app)
    {
        var isService = app.Services.GetRequiredService<IServiceProviderIsService>();
        var interfaces = typeof(BusinessRepository.IServices.ICompany.ICompany_Service).Assembly.GetTypes()
            .Where(t => t.IsInterface && isService.IsService(t))
            .ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);
        app.MapPost("/api/{service}/{method}", async (HttpContext context, string service, string method) =>
        {
            if (!interfaces.TryGetValue(service, out var type)) return Results.NotFound();
            var arguments = await ReadArguments(context.Request);
            var target = type.GetMethods().FirstOrDefault(m => string.Equals(m.Name, method, StringComparison.OrdinalIgnoreCase)
                && m.GetParameters().All(p => arguments.ContainsKey(p.Name) || p.HasDefaultValue));
            if (target == null) return Results.NotFound();
            var values = target.GetParameters().Select(p => arguments.TryGetValue(p.Name, out var v) ? Convert(v, p.ParameterType) : p.DefaultValue).ToArray();
            var result = target.Invoke(context.RequestServices.GetRequiredService(type), values);
            if (result is Task task)
            {
                await task;
                result = target.ReturnType.IsGenericType ? task.GetType().GetProperty("Result").GetValue(task) : null;
            }
            return Results.Content(JsonConvert.SerializeObject(Named(result, target.ReturnParameter)), "application/json");
        });
    }

    static async Task<Dictionary<string, object>> ReadArguments(HttpRequest request)
    {
        var arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        if (request.HasFormContentType)
        {
            var form = await request.ReadFormAsync();
            foreach (var field in form) arguments[field.Key] = field.Value.ToString();
            foreach (var file in form.Files) arguments[file.Name] = file;
        }
        else if (request.ContentLength != 0)
        {
            var body = JObject.Parse(await new StreamReader(request.Body).ReadToEndAsync());
            foreach (var property in body.Properties()) arguments[property.Name] = property.Value;
        }
        return arguments;
    }

    static object Convert(object value, Type type) => value switch
    {
        JToken token => token.ToObject(type),
        string text when type != typeof(string) => new JValue(text).ToObject(type),
        _ => value
    };

    static object Named(object result, ParameterInfo returned)
    {
        if (result is not ITuple tuple) return result;
        var names = returned.GetCustomAttribute<TupleElementNamesAttribute>()?.TransformNames;
        return System.Linq.Enumerable.Range(0, tuple.Length).ToDictionary(i => names?[i] ?? "Item" + (i + 1), i => tuple[i]);
    }
}
