namespace DataLayer.Models.Child.Trip
{
    /// <summary>A GPS position of a vehicle from the tracking service.</summary>
    public class TrackingPosition
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime? Time { get; set; }
    }
}
