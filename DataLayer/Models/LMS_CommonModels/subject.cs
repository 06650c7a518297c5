/*
 * Maps the subject table as a key and name pair, a lookup list with no links to other tables in
 * this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.LMS_CommonModels
{
    [Table("subject")]
    public class subject
    {
        [Key]
        public int subjectId { get; set; }
        public string name { get; set; }
    }
}
