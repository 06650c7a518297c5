namespace DataLayer.Models.Request.Trip
{
    /// <summary>The trip fields to change; null fields are left as they are.</summary>
    public class Trip_UpdateRequest : TripCreate_Request
    {
        public int Tripid { get; set; }
    }
}
