namespace DataLayer.Data
{
    /// <summary>The one connection string every context opens; the start sets it from appsettings.</summary>
    public static class DbSettings
    {
        public static string ConnectionString { get; set; } = "Host=localhost;Database=app_dev;Username=postgres;Password=postgres";
    }
}
