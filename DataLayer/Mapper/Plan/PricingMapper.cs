using DataLayer.Models.Master.subplans;

namespace DataLayer.Mapper.Plan
{
    /// <summary>Price rows of own-driver subscription plans and their snapshots.</summary>
    public static class PricingMapper
    {
        public static SubPlanPriceCreation ConvertToCreatePlans(Subscriptionsubplan_OwnDriver plan) => new SubPlanPriceCreation
        {
            Subscriptionid = plan.Subid,
            Subscriptionprize = plan.Amount ?? 0,
            Tripcount = plan.Tripcount ?? 0,
            Clientcode = plan.Clientcode,
            Versionstate = 1
        };

        public static SubPlanPriceCreation_SNAP ConvertToPlanSnapShot(SubPlanPriceCreation price) => new SubPlanPriceCreation_SNAP
        {
            Priceid = price.Id,
            Subscriptionid = price.Subscriptionid,
            Subscriptionprize = price.Subscriptionprize,
            Tripcount = price.Tripcount,
            Clientcode = price.Clientcode,
            DataState = price.DataState,
            Versionstate = price.Versionstate,
            updatestatus = price.updatestatus,
            Addtime = DateTime.Now
        };
    }
}
