/*
 * Maps a course_description_document row, which holds only its own key and the id of a course.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_description_document")]
    public class Course_Description_Document
    {
        [Key]
        public int Id { get; set; }
        public int CourseId { get; set; }
    }
}
