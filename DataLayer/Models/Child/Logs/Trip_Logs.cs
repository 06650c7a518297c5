/*
 * Maps a Trip_Logs row: an action recorded against a trip id under a tenant domain, with the time
 * it was logged.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Logs
{
    [Table("Trip_Logs")]
    public class Trip_Logs
    {
        [Key]
        public int Id { get; set; }
        public int Tripid { get; set; }
        public string Domainname { get; set; }
        public string Action { get; set; }
        public DateTime? Logtime { get; set; }
    }
}
