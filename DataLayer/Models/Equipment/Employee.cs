using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Equipment
{
    /// <summary>An employee; the two supervisor fields hold the UserName of other employees.</summary>
    [Table("employee")]
    public class Employee
    {
        [Key] public int id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string DistPrimarySupervisor { get; set; }
        public string DistSecondarySupervisor { get; set; }
    }
}
