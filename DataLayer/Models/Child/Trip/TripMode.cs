namespace DataLayer.Models.Child.Trip
{
    /// <summary>Trip events sent to the live feed.</summary>
    public enum TripMode
    {
        Create,
        Start,
        End,
        Pause
    }
}
