/*
 * Manages subscription plans and the price rows tied to them, all through the shared
 * DBContext.Instance context. A plan row in Subscriptionsubplan_OwnDriver is paired with a
 * PriceCreation row whose Subscriptionid equals the plan's Subid. Create, update and delete write
 * to both tables and can append a copy of the price row to SubPlanPriceCreation_SNAP as a history
 * record. Deletion is soft: rows are marked DataState.Deleted, which the list methods filter out
 * and the by-id lookups do not. Reads use AsNoTracking, while writers load tracked entities,
 * change them and commit with SaveChangesAsync.
 */
using BusinessRepository.IServices.ISubscription_Plan;
using DataLayer.DBContext;
using DataLayer.Mapper.Plan;
using DataLayer.Mapper.TripMapper;
using DataLayer.Mapper.Vehicle;
using DataLayer.Models.Master.subplans;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Price;
using DataLayer.Models.Request.Subscription_PlanReq;
using DataLayer.Models.Request.Tutorial;
using BusinessRepository.IServices;
using DataLayer.Models.Response.OwnDriver_res;
using DataLayer.Models.Response.Vehicle;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Subscription_Plan
{
    public class Subscriptionplan_Service : ISubscriptionplan_Service
    {
        /// <summary>
        /// Lists only plans with Statuscheck equal to 1 that are not soft-deleted, newest Subid
        /// first, and reduces each to its id and name.
        /// </summary>
        public async Task<IEnumerable<SubscriptionPlan_All>> GetSubscriptionPricePlan()
        {
            var items = await DBContext.Instance.Subscriptionsubplan_OwnDriver
                .OrderByDescending(x => x.Subid)
                .Where(x => x.Statuscheck== 1 && x.DataState != DataLayer.Enums.DataState.Deleted)
                .AsNoTracking().ToListAsync();

            var planall = new List<SubscriptionPlan_All>();
            items.ForEach(item =>
            {
                planall.Add(new SubscriptionPlan_All
                {
                    Subid = item.Subid,
                    Subname = item.Subname
                });

            });
            return planall;
        }
        /// <summary>
        /// Builds a query that is not yet run, joining each non-deleted price row to its plan on
        /// Subscriptionid = Subid. PaginationUtility runs it with the page number and size. Only
        /// the price row's DataState is filtered; the plan's own state is not checked.
        /// </summary>
        public async Task<(List<DriverVehicle_All> items, int totalCount)> GetAllDriverVehicleAsync(CompanyRequest queryParameters)
        {

            var items = DBContext.Instance.SubPlanPriceCreation
               .Where(x => x.DataState != DataLayer.Enums.DataState.Deleted)
               .OrderByDescending(x => x.Id)
                .Join(DBContext.Instance.Subscriptionsubplan_OwnDriver,
                plan => plan.Subscriptionid,
                subplan => subplan.Subid,
            (plan, subplan) => new DriverVehicle_All
            {
                Id= plan.Id,
                Subscriptionid = subplan.Subid,
                Subscriptioname = subplan.Subname,
                Subscriptionprize = plan.Subscriptionprize,
                Tripcount = plan.Tripcount,
            
                Clientcode = plan.Clientcode,
                
                DataState = plan.DataState,
            
            }).AsNoTracking();

            return await PaginationUtility<DriverVehicle_All>.GetPagedAsync(items, queryParameters.PageNumber, queryParameters.PageSize);
        }

        public async Task<Subscriptionsubplan_OwnDriver> CreateSubPricePlan(Subscription_Create pricing_Plans)
        {
            // The plan is saved first, so it exists in the database before the price row and
            // snapshot are mapped from it. The second SaveChangesAsync then commits both of those
            // together. The two saves are separate, so if the second one fails, the plan row from
            // the first one remains.
            var entity = SubscriptionMapper.ConvertToCreateSubplan(pricing_Plans);
            entity.DataState = DataLayer.Enums.DataState.Created;
            var subscriptionPlan = await DBContext.Instance.Subscriptionsubplan_OwnDriver.AddAsync(entity);
            await DBContext.Instance.SaveChangesAsync();

            if (subscriptionPlan.Entity != null)
            {
                var plancreate = PricingMapper.ConvertToCreatePlans(entity); 
                plancreate.DataState = DataLayer.Enums.DataState.Created;
                await DBContext.Instance.PriceCreation.AddAsync(plancreate);
               

                // The snapshot is mapped from the price row that has not been saved yet, so it
                // records the values being inserted.
                var snap = PricingMapper.ConvertToPlanSnapShot(plancreate);
                await DBContext.Instance.SubPlanPriceCreation_SNAP.AddAsync(snap);

            }
            await DBContext.Instance.SaveChangesAsync();
            return entity;
        }
        /// <summary>
        /// Unlike the list methods, this lookup does not exclude soft-deleted plans;
        /// GetByPlanIdNormal behaves the same but takes a plain id.
        /// </summary>
        public async Task<Subscriptionsubplan_OwnDriver> GetByPlanId(Price_GetId price_GetId)
        {
            return await DBContext.Instance.Subscriptionsubplan_OwnDriver
                    .AsNoTracking().FirstOrDefaultAsync(x => x.Subid == price_GetId.Id);
        }
        public async Task<Subscriptionsubplan_OwnDriver> UpdateSubPricePlanAsync(Subscription_Update update_Priceplan)
        {
            // Only a live plan can be updated. A missing or soft-deleted Subid throws.
            var plan = await DBContext.Instance.Subscriptionsubplan_OwnDriver
                    .FirstOrDefaultAsync(u => u.Subid == update_Priceplan.Subid && u.DataState != DataLayer.Enums.DataState.Deleted);

            if (plan == null)
            {
                throw new Exception("Pricing plan not found.");
            }

            plan = SubscriptionMapper.ConvertToUpdateSubplan(plan, update_Priceplan);
            plan.DataState = DataLayer.Enums.DataState.Updated;
            plan.Versionstate += 1;


            // updatestatus acts as a counter across the whole PriceCreation table. It is read from
            // the row with the highest Id, not from this plan's row, and then incremented. If that
            // row holds 4, this plan's price row gets 5. With an empty table FirstOrDefaultAsync
            // yields 0, giving 1.
            var lastupdate = await DBContext.Instance.PriceCreation
                                .OrderByDescending(u => u.Id)
                                .Take(1)
                                .Select(u => u.updatestatus)
                                .FirstOrDefaultAsync();
            long newUpdateStatus = lastupdate + 1;

            DBContext.Instance.Subscriptionsubplan_OwnDriver.Update(plan);

            // Only the first matching price row is synced. A null Amount or Tripcount on the plan
            // is written as 0, and a snapshot is added only when a price row exists.
            var pricePlanCreation = await DBContext.Instance.PriceCreation
                .FirstOrDefaultAsync(upc => upc.Subscriptionid == plan.Subid);
            if (pricePlanCreation != null)
            {
                pricePlanCreation.Subscriptionprize = plan.Amount??0;
                pricePlanCreation.Tripcount = plan.Tripcount  ?? 0;
                pricePlanCreation.DataState = DataLayer.Enums.DataState.Updated;
                pricePlanCreation.Versionstate += 1;
                pricePlanCreation.updatestatus = newUpdateStatus;

                var snap = PricingMapper.ConvertToPlanSnapShot(pricePlanCreation);
                await DBContext.Instance.SubPlanPriceCreation_SNAP.AddAsync(snap);
            }

            // One save commits the plan, the price row and the snapshot together.
            await DBContext.Instance.SaveChangesAsync();

            return plan;
        }


        public async Task<Subscriptionsubplan_OwnDriver> GetByPlanIdNormal(int id)
        {
          return await DBContext.Instance.Subscriptionsubplan_OwnDriver
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.Subid == id);
        }
        /// <summary>
        /// Sets the target plan's Status to the Status of the plan with the highest Subid plus one,
        /// not to its own value plus one. If that plan has Status 3, the target gets 4. Neither
        /// lookup skips soft-deleted plans. Returns true once the plan is found and saved, and
        /// false when no plan has the given Subid.
        /// </summary>
        public async Task<bool> UpdatePlanStatus(Update_Status update_Status)
        {   var update = await DBContext.Instance.Subscriptionsubplan_OwnDriver
                    .FirstOrDefaultAsync(u => u.Subid == update_Status.Id);

            if (update is not null)
            {
                var lastupdate = await DBContext.Instance.Subscriptionsubplan_OwnDriver
                                    .OrderByDescending(u => u.Subid)
                                    .Take(1)
                                    .Select(u => u.Status)
                                    .FirstOrDefaultAsync();
                long newUpdateStatus = lastupdate + 1;
                update.Status = newUpdateStatus;
                var table = DBContext.Instance.Update<Subscriptionsubplan_OwnDriver>(update);

                if (!table.Equals(null))
                {
                    var pricePlanCreation = await DBContext.Instance.PriceCreation
                    .FirstOrDefaultAsync(upc => upc.Subscriptionid == update.Subid);

                    if (pricePlanCreation  is not null)
                    {
                        // The price row is marked for update without any change, so
                        // SaveChangesAsync writes it back with the values it was loaded with.
                        DBContext.Instance.PriceCreation
                        .Update(pricePlanCreation);
                    }
                    await DBContext.Instance.SaveChangesAsync();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Soft-deletes a live plan and its first matching price row, and adds a snapshot of the
        /// deleted price row. Returns false if the plan is missing or already deleted.
        /// </summary>
        public async Task<bool> DeletePricingPlanAsync(int id)
        {
            var entity = await DBContext.Instance.Subscriptionsubplan_OwnDriver
                                 .FirstOrDefaultAsync(p => p.Subid == id && p.DataState != DataLayer.Enums.DataState.Deleted);
            if (entity != null)
            {
                entity.DataState = DataLayer.Enums.DataState.Deleted;

                var subPlanPriceCreation = await DBContext.Instance.PriceCreation
                                            .FirstOrDefaultAsync(priceCreation => priceCreation.Subscriptionid == id);

                if (subPlanPriceCreation != null)
                {
                    subPlanPriceCreation.DataState = DataLayer.Enums.DataState.Deleted;
                    DBContext.Instance.PriceCreation.Update(subPlanPriceCreation);


                    var snap = PricingMapper.ConvertToPlanSnapShot(subPlanPriceCreation);
                    await DBContext.Instance.SubPlanPriceCreation_SNAP.AddAsync(snap);
                }

                DBContext.Instance.Subscriptionsubplan_OwnDriver.Update(entity);
                await DBContext.Instance.SaveChangesAsync();
                return true;
            }
            return false;
        }

        public async Task<IEnumerable<Subscriptionsubplan_OwnDriver>> GetPricePlanall()
        {
            return await DBContext.Instance.Subscriptionsubplan_OwnDriver.Where(x => x.DataState != DataLayer.Enums.DataState.Deleted
                                                    ).AsNoTracking().ToListAsync();
        }
    }
}
