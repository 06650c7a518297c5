/*
 * Request to create a pricing plan in a course category, with title, type, price, description and
 * duration, and its tags as one string.
 */
namespace DataLayer.Models.Request.Price
{
    public class Create_Priceplan
    {
        public int course_category_id { get; set; }
        public string pricing_plan_title { get; set; }
        public string type { get; set; }
        public decimal pricing_plan_price { get; set; }
        public string pricing_plan_description { get; set; }
        public int pricing_plan_duration { get; set; }
        public string pricing_plan_tags { get; set; }
    }
}
