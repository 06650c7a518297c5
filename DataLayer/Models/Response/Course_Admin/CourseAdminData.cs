/*
 * Course admin details returned to clients; Company_id is nullable, so an admin may have no
 * company.
 */
namespace DataLayer.Models.Response.Course_Admin
{
    public class CourseAdminData
    {
        public int Id { get; set; }
        public int? Company_id { get; set; }
        public string courseadmin_name { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// The verification flags and Status are bool?, so each may be null.
        /// </summary>
        public bool? EmailVerified { get; set; }
        public bool? PhoneVerified { get; set; }
        public bool? Status { get; set; }
        public DateTime? CreatedAt { get; set; }
    }
}
