using DataLayer.Models.Master.subplans;
using DataLayer.Models.Request.Subscription_PlanReq;

namespace DataLayer.Mapper.Vehicle
{
    /// <summary>Own-driver subscription plans (trip-count plans for vehicles) from requests.</summary>
    public static class SubscriptionMapper
    {
        /// <summary>A new plan is offered at once (Statuscheck 1).</summary>
        public static Subscriptionsubplan_OwnDriver ConvertToCreateSubplan(Subscription_Create request) => new Subscriptionsubplan_OwnDriver
        {
            Subname = request.Subname,
            Clientcode = request.Clientcode,
            Amount = request.Amount,
            Tripcount = request.Tripcount,
            Statuscheck = 1,
            Versionstate = 1
        };

        /// <summary>Copies the non-null fields of the request onto the plan.</summary>
        public static Subscriptionsubplan_OwnDriver ConvertToUpdateSubplan(Subscriptionsubplan_OwnDriver plan, Subscription_Update request)
        {
            plan.Subname = request.Subname ?? plan.Subname;
            plan.Clientcode = request.Clientcode ?? plan.Clientcode;
            plan.Amount = request.Amount ?? plan.Amount;
            plan.Tripcount = request.Tripcount ?? plan.Tripcount;
            plan.Statuscheck = request.Statuscheck ?? plan.Statuscheck;
            return plan;
        }
    }
}
