/*
 * Maps table user_payment_details: one payment per row, keyed by id, linking an email and customer
 * id to a plan, purchase and amount, with a UserType flag and an optional creation time.
 */
using DataLayer.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.User
{
    [Table("user_payment_details")]
    public class UserPaymentDetails
    {
        [Key]
        public int id { get; set; }
        public string emailId { get; set; }
        public string payment_identifier { get; set; }
        public int plan_id { get; set; }
        public string purchase_id { get; set; }
        public decimal amount { get; set; }
        public DateTime? createdDateTime { get; set; }
        public UserType userFlag { get; set; }
        public string customer_Id { get; set; }
    }
}
