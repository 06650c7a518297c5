/*
 * Maps a course_category row. Status and IsDeleted are nullable with no defaults, so a new
 * category has both null until they are set.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Course_Admin
{
    [Table("course_category")]
    public class Course_Category
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
        public bool? Status { get; set; }
        public bool? IsDeleted { get; set; }
    }
}
