/*
 * The same fields as Product_Catagory minus review_status, as rows for a paged product list.
 */
namespace DataLayer.Models.Response.Product_Res
{
    public class Product_paging
    {
        public int id { get; set; }
        public string prod_name { get; set; }
        public string prod_description { get; set; }
        public int category { get; set; }
        public int status { get; set; }
        public int? created_by { get; set; }
        public DateTime? createdDate { get; set; }
    }
}
