/*
 * Request to update the product named by Product_Id: its name, description and category.
 */
namespace DataLayer.Models.Request.Product_Details
{
    public class Update_Product
    {
        public int Product_Id { get; set; }
        public string prod_name { get; set; }
        public string prod_description { get; set; }
        public int category { get; set; }
    }
}
