/*
 * Maps a course_process_table row that stores a course's time split into separate Hours, Minutes
 * and Seconds ints. For example, 1, 30 and 0 total 1*3600 + 30*60 + 0 = 5400 seconds.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_process_table")]
    public class Course_Process_Table
    {
        [Key]
        public int Id { get; set; }
        public int CourseId { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public int Seconds { get; set; }
    }
}
