/*
 * Maps the tutorial_type table as a key and name pair, a lookup list with no links to other tables
 * in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.LMS_CommonModels
{
    [Table("tutorial_type")]
    public class tutorial_type
    {
        [Key]
        public int tutorialTypeId { get; set; }
        public string name { get; set; }
    }
}
