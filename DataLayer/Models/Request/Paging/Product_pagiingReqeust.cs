/*
 * Paged product search with search, filter and sort fields, in which Status is text but status is
 * a number.
 */
namespace DataLayer.Models.Request.Paging
{
    public class Product_pagiingReqeust
    {
        public string SearchTerm { get; set; }
        public string SearchBy { get; set; }
        public string Status { get; set; }
        public int status { get; set; }
        public string SortBy { get; set; }
        public string sort { get; set; }
        public int category { get; set; }
        public int created_by { get; set; }
        /// <summary>
        /// Page and PageNumber both default to 1, and PageSize defaults to 10.
        /// </summary>
        public int Page { get; set; } = 1;
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
    }
}
