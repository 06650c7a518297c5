/*
 * Declares the contract for managing Subscriptionsubplan_OwnDriver price plans, and none of its
 * calls takes a domain name. It also declares one paged listing of driver vehicles, which returns
 * the rows together with a total count.
 */
using DataLayer.DBContext;
using DataLayer.Mapper.Plan;
using DataLayer.Mapper.TripMapper;
using DataLayer.Mapper.Vehicle;
using DataLayer.Models.Master.subplans;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Price;
using DataLayer.Models.Request.Subscription_PlanReq;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response.OwnDriver_res;
using DataLayer.Models.Response.Vehicle;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.ISubscription_Plan
{
    public interface ISubscriptionplan_Service
    {
        Task<IEnumerable<SubscriptionPlan_All>> GetSubscriptionPricePlan();
        Task<(List<DriverVehicle_All> items, int totalCount)> GetAllDriverVehicleAsync(CompanyRequest queryParameters);
        Task<Subscriptionsubplan_OwnDriver> CreateSubPricePlan(Subscription_Create pricing_Plans);
        /// <summary>
        /// A plan can be read through a Price_GetId request or, with GetByPlanIdNormal, by plain
        /// int id.
        /// </summary>
        Task<Subscriptionsubplan_OwnDriver> GetByPlanId(Price_GetId price_GetId);
        Task<Subscriptionsubplan_OwnDriver> UpdateSubPricePlanAsync(Subscription_Update update_Priceplan);
        Task<Subscriptionsubplan_OwnDriver> GetByPlanIdNormal(int id);
        /// <summary>
        /// Status changes and deletes report only whether they succeeded, as a bool.
        /// </summary>
        Task<bool> UpdatePlanStatus(Update_Status update_Status);
        Task<bool> DeletePricingPlanAsync(int id);
        Task<IEnumerable<Subscriptionsubplan_OwnDriver>> GetPricePlanall();
    }
}
