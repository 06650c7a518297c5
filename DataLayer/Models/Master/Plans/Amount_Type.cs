/*
 * Maps the amount_type table as a key and name pair, with no links to other tables in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Plans
{
    [Table("amount_type")]
    public class Amount_Type
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
