namespace DataLayer.Models.Response.Users
{
    /// <summary>A driver to choose for a trip.</summary>
    public class Get_TripUsers
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
