namespace DataLayer.Models.Request.User
{
    /// <summary>Paging of a user list: a 1-based page, its size and a name, email or phone search.</summary>
    public class User_GetallId
    {
        public string Search { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
    }
}
