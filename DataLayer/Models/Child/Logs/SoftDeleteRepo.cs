using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Logs
{
    /// <summary>Record of a soft-deleted trip, under the tenant domain the trip had before deletion.</summary>
    [Table("SoftDeleteRepo")]
    public class SoftDeleteRepo
    {
        [Key]
        public int Id { get; set; }
        public string Domainname { get; set; }
        public int? Tripid { get; set; }
        public string Trip_No { get; set; }
        public DateTime? Deletedon { get; set; }
    }
}
