/*
 * Maps a product_creation row. Deletion is recorded in two places: deleted_by and
 * deleted_date_time among the admin columns, and IsDeleted among the listing columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Product_
{
    /// <summary>
    /// A product. The product admin pages write the lower-case columns; the marketplace reads the
    /// listing columns (ProductAdminId onward) of the same row.
    /// </summary>
    [Table("product_creation")]
    public class Product_Creation
    {
        [Key]
        public int id { get; set; }
        public string prod_name { get; set; }
        public string prod_description { get; set; }
        public int category { get; set; }
        public int? review_status { get; set; }
        public int status { get; set; }
        public int? created_by { get; set; }
        /// <summary>
        /// created_date_time and IsDeleted get defaults on each new object, so a product built in
        /// code starts stamped with the current UTC time and not deleted.
        /// </summary>
        public DateTime? created_date_time { get; set; } = DateTime.UtcNow;
        public int? deleted_by { get; set; }
        public DateTime? deleted_date_time { get; set; }

        // Marketplace listing columns
        public int ProductAdminId { get; set; }
        public string Product_Name { get; set; }
        public string Describe_About_The_Product { get; set; }
        public string Unittype { get; set; }
        public int? Units { get; set; }
        /// <summary>
        /// No [Column] attribute renames UintCost, so the column carries the same spelling.
        /// </summary>
        public decimal? UintCost { get; set; }
        public bool? IsApplicableAgent { get; set; }
        public bool? IsApplicableVAOptional { get; set; }
        public bool? IsAccidentalInclude { get; set; }
        public bool? IsPolicyPeriod { get; set; }
        public bool? IsAgentCommission { get; set; }
        /// <summary>
        /// DepartureDate and ReturnDate are non-nullable, so a product saved without them stores
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DepartureDate { get; set; }
        public DateTime ReturnDate { get; set; }
        public string Country { get; set; }
        public string City { get; set; }
        public string Currency { get; set; }
        public bool? IsDeleted { get; set; } = false;
    }
}
