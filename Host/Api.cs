/*
 * The HTTP API over the business layer: POST /api/{service}/{method} calls that method of the
 * service registered under the interface named {service} (e.g. /api/ICourse_Service/CreateCourse).
 * A JSON body holds the arguments by parameter name; a form body holds them as fields (an object
 * argument as JSON) and files, a file named by its path (e.g. userResponse.Photo.File) set inside its argument.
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
            Attach(arguments, target.GetParameters(), values);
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
        string text when type != typeof(string) => (type.IsClass ? JToken.Parse(text) : new JValue(text)).ToObject(type),
        _ => value
    };

    /// <summary>Sets each file whose name is a path (argument.Property...) on that argument, making the objects on the way.</summary>
    static void Attach(Dictionary<string, object> arguments, ParameterInfo[] parameters, object[] values)
    {
        foreach (var (name, file) in arguments.Where(a => a.Value is IFormFile && a.Key.Contains('.')))
        {
            var path = name.Split('.');
            var index = Array.FindIndex(parameters, p => string.Equals(p.Name, path[0], StringComparison.OrdinalIgnoreCase));
            var owner = index < 0 ? null : values[index];
            for (var i = 1; owner != null && i < path.Length; i++)
            {
                var property = owner.GetType().GetProperty(path[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (i == path.Length - 1) property?.SetValue(owner, file);
                else if (property != null && property.GetValue(owner) == null) property.SetValue(owner, Activator.CreateInstance(property.PropertyType));
                owner = property?.GetValue(owner);
            }
        }
    }

    static object Named(object result, ParameterInfo returned)
    {
        if (result is not ITuple tuple) return result;
        var names = returned.GetCustomAttribute<TupleElementNamesAttribute>()?.TransformNames;
        return System.Linq.Enumerable.Range(0, tuple.Length).ToDictionary(i => names?[i] ?? "Item" + (i + 1), i => tuple[i]);
    }
}
