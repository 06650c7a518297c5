/*
 * Maps a course_settings row with a nullable IsActive flag for one CourseBasicInfoId. A null flag
 * is neither active nor inactive.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_settings")]
    public class Course_Settings
    {
        [Key]
        public int Id { get; set; }
        public int CourseBasicInfoId { get; set; }
        public bool? IsActive { get; set; }
    }
}
