/*
 * Manages pricing plan rows: create, read, update, status changes, soft delete, and marking one
 * plan as the pop-up plan. Each method opens and disposes its own database context, so no tracked
 * state survives between calls. The listing methods inner-join each plan to Tutorial_Page_Category
 * by course_category_id and return Priceplan_All, putting the category's page_title in
 * course_category_id. A plan whose category has no matching page is therefore left out. Deletion
 * is a soft delete that sets deleted_by, which the list queries filter on and the id lookups do
 * not.
 */
using BusinessRepository.IServices.IPricingPlan_Service;
using DataLayer.Common;
using DataLayer.Models.Master.Plans;
using DataLayer.Models;
using DataLayer.Models.Master.Tutorial;
using DataLayer.Models.Request.Price;
using DataLayer.Models.Request.Tutorial;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.PricingPlan_Service
{
    public class PricePlan : IPricePlan
    {
        /// <summary>
        /// Copies the request fields into a new entity. status, deleted_by and is_pop_up_plan are
        /// not set here, so they take the entity and database defaults. The entity is returned
        /// after saving, so any database-generated key is filled in.
        /// </summary>
        public async Task<pricing_plans> CreatePricePlan(Create_Priceplan pricing_Plans)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                pricing_plans pricingPlan = new()
                {
                    course_category_id = pricing_Plans.course_category_id,

                    pricing_plan_title = pricing_Plans.pricing_plan_title,


                    type = pricing_Plans.type,
                    pricing_plan_price = pricing_Plans.pricing_plan_price,
                    pricing_plan_description = pricing_Plans.pricing_plan_description,
                    pricing_plan_duration = pricing_Plans.pricing_plan_duration,
                    pricing_plan_tags = pricing_Plans.pricing_plan_tags,
                };
                context.Add(pricingPlan);
                await context.SaveChangesAsync();
                return pricingPlan;
            }
            catch (Exception ex) { throw ex; }

        }

        public async Task<IEnumerable<Priceplan_All>> GetPricePlan()
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                // The where clause is applied before the join and keeps only rows whose deleted_by
                // is null, whatever their status.
                var priceplan = from cour_plan in context.pricing_plans
                                where cour_plan.deleted_by == null
                                join ca in context.Tutorial_Page_Category on cour_plan.course_category_id equals ca.page_id
                                
                                select new Priceplan_All
                                {
                                    course_category_id = ca.page_title,
                                    pricing_plan_title = cour_plan.pricing_plan_title,
                                    type = cour_plan.type,
                                    pricing_plan_price = cour_plan.pricing_plan_price,
                                    pricing_plan_description = cour_plan.pricing_plan_description,
                                    pricing_plan_duration = cour_plan.pricing_plan_duration,
                                    pricing_plan_tags = cour_plan.pricing_plan_tags,
                                    id = cour_plan.id,
                                    status = cour_plan.status
                                };

                // Returns the newest plans first, ordered by id.
                return await priceplan.OrderByDescending(x => x.id).ToListAsync(); ;
            }catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Unlike GetPricePlan, this lookup has no deleted_by filter, so soft-deleted plans are
        /// still returned. It returns null when the id is unknown or its category has no matching
        /// page.
        /// </summary>
        public async Task<Priceplan_All> GetByPlanId(Price_GetId price_GetId)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                var details_Price = 
                from pricing_Plan in context.pricing_plans
                where pricing_Plan.id == price_GetId.plan_id
                join ca in context.Tutorial_Page_Category on pricing_Plan.course_category_id equals ca.page_id

               
                select new Priceplan_All
                {
                    course_category_id = ca.page_title,
                    pricing_plan_title = pricing_Plan.pricing_plan_title,
                    type = pricing_Plan.type,
                    pricing_plan_price = pricing_Plan.pricing_plan_price,
                    pricing_plan_description = pricing_Plan.pricing_plan_description,
                    pricing_plan_duration = pricing_Plan.pricing_plan_duration,
                    pricing_plan_tags = pricing_Plan.pricing_plan_tags,
                    id = pricing_Plan.id,
                    status = pricing_Plan.status
                };

                return await details_Price.FirstOrDefaultAsync();
            }
            catch (Exception ex) { throw ex; }
        }
        /// <summary>
        /// Has no try block and returns null when FindAsync finds no plan. status, is_pop_up_plan
        /// and deleted_by keep their stored values, while every copied field is overwritten,
        /// including with nulls from the request.
        /// </summary>
        public async Task<pricing_plans> UpdatePricePlanAsync(Update_Priceplan update_Priceplan)
        {
            using var context = new NORVATIAOnlineLearningContext();
            var update = await context.pricing_plans.FindAsync(update_Priceplan.id);
            if (update == null) return null;
            update.course_category_id = update_Priceplan.course_category_id;
            update.pricing_plan_title = update_Priceplan.pricing_plan_title; 
            update.pricing_plan_price = update_Priceplan.pricing_plan_price;
            update.pricing_plan_description = update_Priceplan.pricing_plan_description;
            update.pricing_plan_duration = update_Priceplan.pricing_plan_duration;
            update.pricing_plan_tags = update_Priceplan.pricing_plan_tags;
            update.type = update_Priceplan.type;

            // Update marks the whole entity as modified, so all its columns are written, not only
            // the changed ones.
            context.Update(update);
            await context.SaveChangesAsync();
            return update;
        }

        /// <summary>
        /// The request's product_id is used as the plan's primary key. Returns false when no plan
        /// has that key; any integer status is stored as given.
        /// </summary>
        public async Task<bool> UpdatePlanStatus(Update_Status update_Status)
        {
            try
                {
                    using var context = new NORVATIAOnlineLearningContext();
                    var status = await context.pricing_plans.FindAsync(update_Status.product_id);
                    if (status == null) return false;
                    status.status = update_Status.status;
                    context.Update(status);
                context.SaveChanges();
                    return true;
                }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Soft delete: the row stays, status becomes EStatusFlags.Delete and deleted_by is set to
        /// 1. That removes the plan from GetPricePlan and GetActivePricePlansAsync. Returns false
        /// for an unknown id.
        /// </summary>
        public async Task<bool> DeletePricingPlanAsync(int id)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                var pricingPlan = await context.pricing_plans.FindAsync(id);
                if (pricingPlan == null) return false;

                pricingPlan.status = (int)EStatusFlags.Delete;
                
                pricingPlan.deleted_by = 1;

                context.Update(pricingPlan);
                await context.SaveChangesAsync();
                return true;

            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Returns the raw entity from FindAsync, or null, without the category join or any deleted
        /// filter.
        /// </summary>
        public async Task<pricing_plans> GetByPlanIdNormal(int id)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();
                return await context.pricing_plans.FindAsync(id);
            }catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Counts rows whose status is exactly 10, with no deleted_by condition.
        /// </summary>
        public async Task<int> GetActivePlanCountAsync()
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                var activePlanCount = await context.pricing_plans
                                                    .Where(i => i.status == 10)
                                                    .CountAsync();

                return activePlanCount;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the same join and projection as GetPricePlan, limited to status 10 and also
        /// carrying is_pop_up_plan. Results come back in database order because no ordering is
        /// applied.
        /// </summary>
        public async Task<IEnumerable<Priceplan_All>> GetActivePricePlansAsync()
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                var activePlans = await (from cour_plan in context.pricing_plans
                                         where cour_plan.deleted_by == null && cour_plan.status == 10  // Filter by status 10
                                         join ca in context.Tutorial_Page_Category on cour_plan.course_category_id equals ca.page_id
                                         select new Priceplan_All
                                         {
                                             course_category_id = ca.page_title,
                                             pricing_plan_title = cour_plan.pricing_plan_title,
                                             type = cour_plan.type,
                                             pricing_plan_price = cour_plan.pricing_plan_price,
                                             pricing_plan_description = cour_plan.pricing_plan_description,
                                             pricing_plan_duration = cour_plan.pricing_plan_duration,
                                             pricing_plan_tags = cour_plan.pricing_plan_tags,
                                             is_pop_up_plan=cour_plan.is_pop_up_plan,
                                             id = cour_plan.id,
                                             status = cour_plan.status,
                                         }).ToListAsync();

            return activePlans;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Moves the is_pop_up_plan flag to the requested plan. The request is refused with a plain
        /// Exception if the plan does not exist, already has the flag, or has a status other than
        /// 10.
        /// </summary>
        public async Task SetBestPricePlanAsync(Price_GetId price_GetId)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                // Fetch the selected plan
                var selectedPlan = await context.pricing_plans
                                                .FirstOrDefaultAsync(p => p.id == price_GetId.plan_id);

                if (selectedPlan == null)
                {
                    throw new Exception("No plan found");
                }

                // If the selected plan is already the best one, reject the request
                if (selectedPlan.is_pop_up_plan == true)
                {
                    throw new Exception("This plan is already the 'Best' plan.");
                }
                // Check if selected plan status is 10
                if (selectedPlan.status != 10)
                {
                    throw new Exception("This plan is not active. Only plans with status 10 can be marked as one.");
                }

                // Reset the current 'is_pop_up_plan' flag for other plans
                var currentPopUpPlan = await context.pricing_plans
                                                     .FirstOrDefaultAsync(p => p.is_pop_up_plan == true);

                if (currentPopUpPlan != null)
                {
                    currentPopUpPlan.is_pop_up_plan = false;
                    context.pricing_plans.Update(currentPopUpPlan);
                }

                // Mark the selected plan as the 'Best'
                selectedPlan.is_pop_up_plan = true;
                // Both changes are written by the one SaveChangesAsync call, which EF runs as a
                // single transaction on relational providers. For example, with plan 3 flagged and
                // plan 5 requested, plan 3 becomes false and plan 5 true together, or neither
                // changes.
                context.pricing_plans.Update(selectedPlan);

                // Save the changes to the database
                await context.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
