/*
 * Maps a course_content_quiz row, which holds only its own key and the id of a course.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_content_quiz")]
    public class Course_Content_Quiz
    {
        [Key]
        public int Id { get; set; }
        public int CourseId { get; set; }
    }
}
