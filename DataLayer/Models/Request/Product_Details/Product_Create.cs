/*
 * Request to create a product in a category, with an optional review status.
 */
namespace DataLayer.Models.Request.Product_Details
{
    public class Product_Create
    {
        public string prod_name { get; set; }
        public int category { get; set; }
        public string prod_description { get; set; }
        public int? review_status { get; set; }
    }
}
