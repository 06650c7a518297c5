using Newtonsoft.Json.Linq;

namespace DataLayer.Models.Child.Trip
{
    /// <summary>
    /// Vehicle positions from the GPS tracking service (Radix), which is outside this project.
    /// BaseUrl is set at start-up; the vehicle number is appended to it. Without a BaseUrl there is
    /// no tracking and no position.
    /// </summary>
    public static class RadixTracking
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>e.g. "https://tracking.example/api/positions?vehicle="</summary>
        public static string BaseUrl { get; set; }

        /// <summary>The tracking service's JSON for the vehicle, or null when tracking is not set up.</summary>
        public static async Task<string> TrackingData(string vehicleno)
        {
            if (string.IsNullOrEmpty(BaseUrl) || string.IsNullOrEmpty(vehicleno)) return null;
            return await Http.GetStringAsync(BaseUrl + Uri.EscapeDataString(vehicleno));
        }

        /// <summary>
        /// The positions in the JSON, newest first. Accepts an array of positions or an object with
        /// a "positions" or "data" array; a position has Latitude/lat and Longitude/lng/lon, and
        /// optionally Time/timestamp.
        /// </summary>
        public static List<TrackingPosition> GetLocalPositions(string dataJson)
        {
            var list = new List<TrackingPosition>();
            if (string.IsNullOrWhiteSpace(dataJson)) return list;
            var root = JToken.Parse(dataJson);
            if (root is JObject o)
                root = Get(o, "positions", "data") ?? new JArray(o);
            if (root is not JArray items) return list;
            foreach (var item in items.OfType<JObject>())
            {
                var lat = Get(item, "Latitude", "lat");
                var lon = Get(item, "Longitude", "lng", "lon");
                if (lat == null || lon == null) continue;
                var time = Get(item, "Time", "timestamp");
                list.Add(new TrackingPosition
                {
                    Latitude = lat.Value<double>(),
                    Longitude = lon.Value<double>(),
                    Time = time?.Type == JTokenType.Date ? time.Value<DateTime>() : DateTime.TryParse(time?.ToString(), out var t) ? t : null
                });
            }
            return list.OrderByDescending(p => p.Time ?? DateTime.MinValue).ToList();
        }

        private static JToken Get(JObject o, params string[] names)
        {
            foreach (var n in names)
            {
                var v = o.GetValue(n, StringComparison.OrdinalIgnoreCase);
                if (v != null && v.Type != JTokenType.Null) return v;
            }
            return null;
        }
    }
}
