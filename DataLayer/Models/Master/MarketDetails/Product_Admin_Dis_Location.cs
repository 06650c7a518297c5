/*
 * Maps one product_admin_dis_location row that ties a product admin, a product and a role
 * together. It has an optional agent admin, an optional product category and a nullable PolicyUnit
 * code.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("product_admin_dis_location")]
    public class Product_Admin_Dis_Location
    {
        [Key]
        public int Id { get; set; }
        public int ProductAdminId { get; set; }
        public int ProductId { get; set; }
        public int RoleId { get; set; }
        public int? AgentAdminId { get; set; }
        public int? ProductCategoryId { get; set; }
        /// <summary>1 = Duration, 2 = Daywise, anything else = fixed.</summary>
        public int? PolicyUnit { get; set; }
        /// <summary>
        /// IsDeleted defaults to false, so rows built in code start undeleted.
        /// </summary>
        public bool? IsDeleted { get; set; } = false;
    }
}
