/*
 * Maps a course_prerequisite row that holds one prerequisite text for the CourseBasicInfoId it
 * names.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_prerequisite")]
    public class Course_Prerequisite
    {
        [Key]
        public int Id { get; set; }
        public int CourseBasicInfoId { get; set; }
        public string Prerequisite { get; set; }
    }
}
