/*
 * Maps a product_admin_dis_table row, which holds only its own key and a product admin id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("product_admin_dis_table")]
    public class Product_Admin_Dis_Table
    {
        [Key]
        public int Id { get; set; }
        public int ProductAdminId { get; set; }
    }
}
