/*
 * Paged search for one user, with an optional status; it defaults to page 1 and a page size of 10.
 */
namespace DataLayer.Models.Request.Paging
{
    public class CompanyRequestservice
    {
        public string SearchTerm { get; set; }
        public int? status { get; set; }
        public int user_id { get; set; }
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
    }
}
