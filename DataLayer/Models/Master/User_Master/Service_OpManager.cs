/*
 * Maps one row of the Service_OpManager table, keyed by Id, holding the manager's name, email and
 * phone number; ServiceManager_Creation derives from it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.User_Master
{
    /// <summary>A service/operations manager; USER_ID_FK is the CaraiUser_Creation it belongs to.</summary>
    [Table("Service_OpManager")]
    public class Service_OpManager
    {
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// Non-nullable, so it is 0 when never set.
        /// </summary>
        public int USER_ID_FK { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
    }
}
