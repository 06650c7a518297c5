using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Company
{
    /// <summary>Per-tenant settings; Istrip_start 1 lets drivers start a trip that has no job.</summary>
    [Table("CompanyCreation")]
    public class CompanyCreation
    {
        [Key]
        public int Id { get; set; }
        public string Domainname { get; set; }
        public int Istrip_start { get; set; }
    }
}
