/*
 * Maps a course_basic_information row: a preview and notes for the course whose id is in CourseId.
 * Several MarketDetails tables carry a CourseBasicInfoId column.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_basic_information")]
    public class Course_Basic_Information
    {
        [Key]
        public int Id { get; set; }
        public int CourseId { get; set; }
        public string Preview { get; set; }
        public string Notes { get; set; }
    }
}
