using System.Net.Http.Json;
using System.Text.Json;

namespace DataLayer.Models.Child.Trip
{
    /// <summary>
    /// Writes trip events to a Firebase Realtime Database through its REST interface
    /// (PUT/PATCH on "&lt;path&gt;.json"). The database is outside this project: DatabaseUrl (and
    /// AuthToken, if the database needs one) are set at start-up.
    /// </summary>
    public static class Firebase_services
    {
        private static readonly HttpClient Http = new HttpClient();

        // Field names as they are in C# (ID, River_Latitude, ...), not camel-cased.
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions();

        /// <summary>e.g. "https://my-project.firebaseio.com"</summary>
        public static string DatabaseUrl { get; set; }

        public static string AuthToken { get; set; }

        /// <summary>
        /// Stores the record under "{domainname}/{branch}/{mode}/{ID}" and merges the notice fields
        /// (fieldmap) into "{domainname}/{branch}", which listeners of the branch watch.
        /// </summary>
        public static async Task Db_connection(Db_Live db_Live, string domainname, string mode, Dictionary<string, object> fieldmap, string branch)
        {
            if (string.IsNullOrEmpty(DatabaseUrl))
                throw new InvalidOperationException("Firebase_services.DatabaseUrl is not set.");
            var basePath = $"{Uri.EscapeDataString(domainname)}/{Uri.EscapeDataString(branch)}";

            var put = await Http.PutAsJsonAsync(Url($"{basePath}/{Uri.EscapeDataString(mode)}/{db_Live.ID}"), db_Live, Json);
            put.EnsureSuccessStatusCode();

            var patch = await Http.PatchAsJsonAsync(Url(basePath), fieldmap, Json);
            patch.EnsureSuccessStatusCode();
        }

        private static string Url(string path)
        {
            var url = $"{DatabaseUrl.TrimEnd('/')}/{path}.json";
            return string.IsNullOrEmpty(AuthToken) ? url : $"{url}?auth={Uri.EscapeDataString(AuthToken)}";
        }
    }
}
