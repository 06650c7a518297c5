namespace DataLayer.Static
{
    /// <summary>One entry of the driver dashboard Summary JSON.</summary>
    public class SummaryRecord
    {
        public int Id { get; set; }
        public string TripStatus { get; set; }
    }
}
