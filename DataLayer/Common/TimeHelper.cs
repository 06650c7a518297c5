namespace DataLayer.Common
{
    public static class TimeHelper
    {
        /// <summary>Current time in US Pacific time.</summary>
        public static DateTime GetPstTime()
        {
            var zone = TimeZoneInfo.FindSystemTimeZoneById("America/Los_Angeles");
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone);
        }
    }
}
