namespace DataLayer.Models.Child.Trip
{
    /// <summary>Keys and notice values written to the live feed.</summary>
    public enum FirebaseTable
    {
        Db_Notify,
        Trip_Created,
        Trip_Upadted,
        Trip_Pause
    }
}
