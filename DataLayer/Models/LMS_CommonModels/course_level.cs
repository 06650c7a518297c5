/*
 * Maps the course_level table as a key and name pair, a lookup list with no links to other tables
 * in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.LMS_CommonModels
{
    [Table("course_level")]
    public class course_level
    {
        [Key]
        public int courseLevelId { get; set; }
        public string name { get; set; }
    }
}
