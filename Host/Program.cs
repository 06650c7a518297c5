/*
 * The start: reads the settings, applies the shipped schema, registers every service of the
 * business layer under its interface, and serves JWT auth, the company check middleware, the
 * SignalR hub, the WebSocket endpoint and the daily Quartz job.
 */
using System.Text;
using BusinessRepository.Services;
using BusinessRepository.Services.Auth;
using BusinessRepository.Services.CronJobs;
using BusinessRepository.Services.Notification;
using DataLayer.Common;
using DataLayer.Data;
using DataLayer.Models.Child.Driver;
using DataLayer.Models.Child.Trip;
using DataLayer.Models.ApiSettings;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using Npgsql;
using Quartz;

public partial class Program
{
    /// <summary>
    /// Build has to run first because it sets DbSettings.ConnectionString, which ApplySchemaAsync
    /// connects with. The schema is applied before RunAsync, so a failing script ends Main before
    /// the server takes any request.
    /// </summary>
    public static async Task Main(string[] args)
    {
        var app = Build(args);
        await ApplySchemaAsync();
        await app.RunAsync();
    }

    /// <summary>
    /// Returns the configured app without applying the schema and without starting it. The static
    /// settings below are filled before Services.Register, so they are set before any service is
    /// resolved.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, WebRootPath = "wwwroot" });
        DbSettings.ConnectionString = builder.Configuration.GetConnectionString("Default");
        ApiConstant.Load(builder.Configuration);
        StripeSettings.Configure(builder.Configuration);
        ImageStorageService.Configure(builder.Configuration);
        Firebase_services.DatabaseUrl = builder.Configuration["Firebase:DatabaseUrl"];
        Firebase_services.AuthToken = builder.Configuration["Firebase:AuthToken"];
        // A missing section yields null, and the ?? [] then adds nothing instead of failing. These
        // are shared static sets, so UnionWith keeps each domain once.
        Customerinfo.LiveFeedDomains.UnionWith(builder.Configuration.GetSection("Firebase:LiveFeedDomains").Get<string[]>() ?? []);
        DriverValidation.FullNumberDomains.UnionWith(builder.Configuration.GetSection("Drivers:FullNumberDomains").Get<string[]>() ?? []);
        RadixTracking.BaseUrl = builder.Configuration["RadixTracking:BaseUrl"];
        Services.Register(builder.Services, builder.Configuration);

        // The key is the ASCII bytes of ApiConstant.SecretKey, so ApiConstant.Load above must
        // already have run. Issuer and audience are not checked.
        builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(o =>
            o.TokenValidationParameters = new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(ApiConstant.SecretKey)),
                ValidateIssuer = false,
                ValidateAudience = false
            });
        builder.Services.AddAuthorization();
        builder.Services.AddSignalR();
        builder.Services.AddSingleton<WebSocketHandler>();
        builder.Services.AddQuartz(q =>
        {
            var job = new JobKey(nameof(CronJobService));
            q.AddJob<CronJobService>(job, j => { });
            // Quartz cron fields are seconds, minutes, hours, day of month, month and day of week,
            // so 0 0 0 * * ? fires once a day at midnight.
            q.AddTrigger(t => t.ForJob(job).WithCronSchedule("0 0 0 * * ?"));
        });
        builder.Services.AddQuartzHostedService();

        var app = builder.Build();
        app.UseWebSockets();
        app.UseAuthentication();
        app.UseAuthorization();
        // Placed after UseAuthentication and UseAuthorization, so it runs with the user already
        // read from the JWT.
        app.UseMiddleware<AuthenticationMiddleware>();
        app.MapHub<TripNotificationHub>("/hubs/trip");
        Api.Map(app);
        app.Map("/ws", async (HttpContext context, WebSocketHandler handler) =>
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            // The socket is disposed when OnConnectedAsync returns, so the connection lives only
            // while the handler keeps awaiting.
            using var socket = await context.WebSockets.AcceptWebSocketAsync();
            await handler.OnConnectedAsync(socket, context.Request.Query["userId"]);
        });
        return app;
    }

    /// <summary>Runs the shipped schema scripts (tables, the procedures as functions, then the seeded roles); each is idempotent.</summary>
    public static async Task ApplySchemaAsync()
    {
        await using var connection = new NpgsqlConnection(DbSettings.ConnectionString);
        await connection.OpenAsync();
        foreach (var file in new[] { "tables.sql", "procedures.sql", "data.sql" })
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Schema", file);
            // A script missing from the output Schema folder is skipped without error, and startup
            // goes on with the schema the database already has.
            if (!File.Exists(path)) continue;
            // Each file is sent whole as one command. A failing statement throws out of the loop,
            // and the later scripts do not run.
            await using var command = new NpgsqlCommand(await File.ReadAllTextAsync(path), connection);
            await command.ExecuteNonQueryAsync();
        }
    }
}
