/*
 * Maps a course_description row with description text. Its CourseBasicInfo column is an int id
 * without the Id suffix that its sibling tables use.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_description")]
    public class Course_Description
    {
        [Key]
        public int Id { get; set; }
        public int CourseBasicInfo { get; set; }
        public string Description { get; set; }
    }
}
