namespace DataLayer.Enums
{
    /// <summary>Life-cycle state of a row (plans, trips); trips also record their progress in it.</summary>
    public enum DataState
    {
        Created = 1,
        Updated = 2,
        Deleted = 3,
        Paused = 4,
        Started = 5,
        Ended = 6
    }
}
