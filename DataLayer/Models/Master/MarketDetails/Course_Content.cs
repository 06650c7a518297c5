/*
 * Maps a course_content row that names one content item. It points at its course through
 * CourseCreationId rather than a CourseId column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_content")]
    public class Course_Content
    {
        [Key]
        public int Id { get; set; }
        public int CourseCreationId { get; set; }
        public string ContentName { get; set; }
    }
}
