/*
 * A plan's id and name, enough for a short list of plans.
 */
namespace DataLayer.Models.Response.OwnDriver_res
{
    public class SubscriptionPlan_All
    {
        public int Subid { get; set; }
        public string Subname { get; set; }
    }
}
