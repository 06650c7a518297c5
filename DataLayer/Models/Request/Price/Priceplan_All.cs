/*
 * Read model listing a pricing plan, including its pop-up flag and numeric status.
 */
namespace DataLayer.Models.Request.Price
{
    /// <summary>A pricing plan listed with its category's title in course_category_id.</summary>
    public class Priceplan_All
    {
        public int id { get; set; }
        /// <summary>
        /// A string here, unlike the int course_category_id in the create and update requests.
        /// </summary>
        public string course_category_id { get; set; }
        public string pricing_plan_title { get; set; }
        public string type { get; set; }
        public decimal pricing_plan_price { get; set; }
        public string pricing_plan_description { get; set; }
        public int pricing_plan_duration { get; set; }
        public string pricing_plan_tags { get; set; }
        public bool? is_pop_up_plan { get; set; }
        public int status { get; set; }
    }
}
