/*
 * Stores a one-time code for a user id in table OtpVerification, together with its Expiration
 * time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.User
{
    [Table("OtpVerification")]
    public class OtpVerification
    {
        [Key]
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Otp { get; set; }
        public DateTime Expiration { get; set; }
    }
}
