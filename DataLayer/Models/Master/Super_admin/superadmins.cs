/*
 * Maps one row of the superadmins table, keyed by super_admin_id, with a super admin's name, role,
 * contact details and photo.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Super_admin
{
    [Table("superadmins")]
    public class superadmins
    {
        [Key]
        public int super_admin_id { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        public string email { get; set; }
        public string phone_number { get; set; }
        /// <summary>
        /// Held as a string, so the class keeps no image bytes itself.
        /// </summary>
        public string adminphoto { get; set; }
    }
}
