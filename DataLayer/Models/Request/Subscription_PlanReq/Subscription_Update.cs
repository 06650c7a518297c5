/*
 * Changes to the plan with Subid; beyond the create fields, it can also set Statuscheck.
 */
namespace DataLayer.Models.Request.Subscription_PlanReq
{
    /// <summary>Null fields are left as they are.</summary>
    public class Subscription_Update
    {
        /// <summary>
        /// Subid is not nullable, so a body that leaves it out binds as 0.
        /// </summary>
        public int Subid { get; set; }
        public string Subname { get; set; }
        public string Clientcode { get; set; }
        public decimal? Amount { get; set; }
        public int? Tripcount { get; set; }
        public int? Statuscheck { get; set; }
    }
}
