/*
 * Request carrying only a course admin id and a role id.
 */
namespace DataLayer.Models.Request.Paging
{
    public class CompanyRequestmarket
    {
        public int CourseAdminId { get; set; }
        public int RoleId { get; set; }
    }
}
