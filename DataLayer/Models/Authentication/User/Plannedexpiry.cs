/*
 * Maps a tbl_Plannedexpiry row: an expiry keyed by Plannedexpiry_Id and tied to a user id, with a
 * soft-delete flag.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Authentication.User
{
    /// <summary>A planned expiry (licence, document) of a user.</summary>
    [Table("tbl_Plannedexpiry")]
    public class Plannedexpiry
    {
        [Key]
        public int Plannedexpiry_Id { get; set; }
        public int user_id { get; set; }
        public bool IsDeleted { get; set; }
    }
}
