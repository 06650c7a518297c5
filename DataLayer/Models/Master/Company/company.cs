/*
 * Maps a companies row and adds two unmapped views: domain_name reads and writes DomainName, and
 * status turns the nullable Status flag into a number. For status, false gives 2, while both true
 * and null give 1.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Company
{
    [Table("companies")]
    public class company
    {
        [Key]
        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public bool? EmailVerify { get; set; }
        public bool? PhoneVerify { get; set; }
        public bool? Status { get; set; }
        public string TaxId { get; set; }
        public string DomainName { get; set; }
        /// <summary>
        /// IsDeleted and CreatedAt get defaults on each new object, so a company built in code
        /// starts undeleted and stamped with the current UTC time.
        /// </summary>
        public bool? IsDeleted { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.UtcNow;

        [NotMapped]
        public string domain_name { get => DomainName; set => DomainName = value; }

        /// <summary>2 when the company is disabled (Status false), else 1.</summary>
        [NotMapped]
        public int status => Status == false ? 2 : 1;
    }
}
