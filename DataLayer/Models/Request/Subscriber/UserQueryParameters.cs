namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>Paging and search for the subscriber list (search matches the e-mail).</summary>
    public class UserQueryParameters
    {
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
        public string SearchTerm { get; set; }
    }
}
