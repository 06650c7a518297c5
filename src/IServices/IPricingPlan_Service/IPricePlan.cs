/*
 * Pricing plan operations: create, update, status change, delete, lookups, active plan count and
 * listing, and choosing the best plan.
 */
using DataLayer.Models.Master.Plans;
using DataLayer.Models.Request.Price;
using DataLayer.Models.Request.Tutorial;

namespace BusinessRepository.IServices.IPricingPlan_Service
{
    public interface IPricePlan
    {
        Task<pricing_plans> CreatePricePlan(Create_Priceplan pricing_Plans);
        Task<IEnumerable<Priceplan_All>> GetPricePlan();
        Task<Priceplan_All> GetByPlanId(Price_GetId price_GetId);
        Task<pricing_plans> UpdatePricePlanAsync(Update_Priceplan update_Priceplan);
        Task<bool> UpdatePlanStatus(Update_Status update_Status);
        Task<bool> DeletePricingPlanAsync(int id);
        /// <summary>
        /// GetByPlanId takes a request object and returns the Priceplan_All view, while this one
        /// takes a bare id and returns the pricing_plans entity.
        /// </summary>
        Task<pricing_plans> GetByPlanIdNormal(int id);
        Task<int> GetActivePlanCountAsync();
        Task<IEnumerable<Priceplan_All>> GetActivePricePlansAsync();
        Task SetBestPricePlanAsync(Price_GetId price_GetId);
    }
}
