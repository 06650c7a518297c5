/*
 * One marketplace row that joins a product admin's name with one product's name and description.
 */
namespace DataLayer.Models.Response.Course_Admin
{
    public class MarketPlaceproductAdmin
    {
        public int ProductAdminId { get; set; }
        public int Product_Creation_Id { get; set; }
        public string Product_Admin_Name { get; set; }
        public string Product_Name { get; set; }
        public string Description { get; set; }
    }
}
