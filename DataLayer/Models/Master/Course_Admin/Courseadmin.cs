/*
 * Maps a courseadmins row and links it to its company through CompanyId. It adds two unmapped
 * aliases, Courseadmin_id and name, that read and write CourseAdminId and CourseAdminName, so
 * setting either alias changes the stored field.
 */
using DataLayer.Models.Master.Company;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Course_Admin
{
    [Table("courseadmins")]
    public class Courseadmin
    {
        [Key]
        public int CourseAdminId { get; set; }
        public int? CompanyId { get; set; }
        public string CourseAdminName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool? EmailVerify { get; set; }
        public bool? PhoneVerify { get; set; }
        public bool? Status { get; set; }
        public string ProfileImage { get; set; }
        /// <summary>
        /// A new course admin starts with Role "CourseAdmin", IsDeleted false and CreatedAt at the
        /// current UTC time unless the caller overrides them.
        /// </summary>
        public string Role { get; set; } = "CourseAdmin";
        public bool? IsDeleted { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// CompanyId is nullable, so an admin may belong to no company, and Company is then null.
        /// </summary>
        [ForeignKey(nameof(CompanyId))]
        public company Company { get; set; }

        [NotMapped]
        public int Courseadmin_id { get => CourseAdminId; set => CourseAdminId = value; }
        [NotMapped]
        public string name { get => CourseAdminName; set => CourseAdminName = value; }
    }
}
