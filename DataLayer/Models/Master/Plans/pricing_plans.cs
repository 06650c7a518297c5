/*
 * Maps a pricing_plans row that holds a plan's category, title, type, price, description,
 * duration, tags, status and deletion fields.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Plans
{
    /// <summary>A pricing plan; status 10 is active, pricing_plan_duration is in days.</summary>
    [Table("pricing_plans")]
    public class pricing_plans
    {
        [Key]
        public int id { get; set; }
        public int course_category_id { get; set; }
        public string pricing_plan_title { get; set; }
        public string type { get; set; }
        public decimal pricing_plan_price { get; set; }
        public string pricing_plan_description { get; set; }
        /// <summary>
        /// A duration of 30 means the plan covers 30 days from its start.
        /// </summary>
        public int pricing_plan_duration { get; set; }
        public string pricing_plan_tags { get; set; }
        public int status { get; set; }
        public int? deleted_by { get; set; }
        /// <summary>
        /// is_pop_up_plan is nullable, so null is possible besides true and false.
        /// </summary>
        public bool? is_pop_up_plan { get; set; }
    }
}
