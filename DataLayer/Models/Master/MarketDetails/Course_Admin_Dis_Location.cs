/*
 * Maps one course_admin_dis_location row that ties a course admin, a course and a role together,
 * with an optional agent admin and an optional category.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_admin_dis_location")]
    public class Course_Admin_Dis_Location
    {
        [Key]
        public int Id { get; set; }
        public int CourseAdminId { get; set; }
        public int CourseId { get; set; }
        public int RoleId { get; set; }
        public int? AgentAdminId { get; set; }
        public int? CategoryId { get; set; }
        /// <summary>
        /// IsDeleted defaults to false, so rows built in code start undeleted.
        /// </summary>
        public bool? IsDeleted { get; set; } = false;
    }
}
