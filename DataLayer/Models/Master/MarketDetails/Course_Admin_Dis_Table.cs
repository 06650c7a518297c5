/*
 * Maps a course_admin_dis_table row that pairs a course admin id with a name string for that
 * admin.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_admin_dis_table")]
    public class Course_Admin_Dis_Table
    {
        [Key]
        public int Id { get; set; }
        public int CourseAdminId { get; set; }
        public string Course_Admin_Name { get; set; }
    }
}
