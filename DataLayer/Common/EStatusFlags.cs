namespace DataLayer.Common
{
    /// <summary>Record status values; listings keep rows whose status is below Delete.</summary>
    public enum EStatusFlags
    {
        Delete = 99
    }
}
