namespace DataLayer.Models.Child.Trip
{
    /// <summary>Which tenants have their trips pushed to the live-tracking feed (Firebase).</summary>
    public static class Customerinfo
    {
        /// <summary>Tenant domains with a live feed; set at start-up.</summary>
        public static HashSet<string> LiveFeedDomains { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static bool GetCusinfo(string domainname)
            => !string.IsNullOrEmpty(domainname) && LiveFeedDomains.Contains(domainname);
    }
}
