using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Trip
{
    /// <summary>A tenant customer; Branchcode is the Id of its BranchMaster.</summary>
    [Table("Customer")]
    public class Customer
    {
        [Key]
        public int Customerid { get; set; }
        public string Customername { get; set; }
        public string Customercode { get; set; }
        public int? Branchcode { get; set; }
    }
}
