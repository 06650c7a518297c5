/*
 * A shared list query request. Several spellings of the search, status, sort and page fields sit
 * side by side, along with filters for date range, sub-category, store, admin and role.
 */
namespace DataLayer.Models.Request.Paging
{
    public class CompanyRequest
    {
        public string SearchTerm { get; set; }
        public string Search { get; set; }
        public string Keyword { get; set; }
        public string Status { get; set; }
        public string status { get; set; }
        public string statuscurrent { get; set; }
        public string SortBy { get; set; }
        public string sortBy { get; set; }
        public int? Type { get; set; }
        public string type { get; set; }
        public bool? isPublic { get; set; }
        public int SubCategoryId { get; set; }
        /// <summary>
        /// Every page-number spelling starts at 1 and both page-size spellings start at 10, so a
        /// request that sets none of them still carries page 1 and size 10.
        /// </summary>
        public int Page { get; set; } = 1;
        public int page { get; set; } = 1;
        public int PageNumber { get; set; } = 1;
        public int PageSize { get; set; } = 10;
        public int pageindex { get; set; } = 1;
        public int pagesize { get; set; } = 10;
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int Storeid { get; set; }
        public int CourseAdminId { get; set; }
        public int ProductAdminId { get; set; }
        public int RoleId { get; set; }
    }
}
