/*
 * Maps a BranchMaster row: a branch with its integer Id and text Code.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Driver
{
    [Table("BranchMaster")]
    public class BranchMaster
    {
        [Key]
        public int Id { get; set; }
        public string Code { get; set; }
    }
}
