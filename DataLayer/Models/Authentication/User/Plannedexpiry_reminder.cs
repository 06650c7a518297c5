/*
 * Maps a tbl_Plannedexpiry_reminder row, which points at a planned expiry through Plannedexpiry_Id
 * and carries processed and soft-deleted flags.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Authentication.User
{
    /// <summary>A reminder of a planned expiry.</summary>
    [Table("tbl_Plannedexpiry_reminder")]
    public class Plannedexpiry_reminder
    {
        [Key]
        public int Id { get; set; }
        public int Plannedexpiry_Id { get; set; }
        public bool IsProcessed { get; set; }
        public bool IsDeleted { get; set; }
    }
}
