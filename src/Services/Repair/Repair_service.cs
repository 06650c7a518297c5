/*
 * Implements the repair and breakdown service contract with methods that keep no state and read
 * none of their arguments, including the domainname passed to most of them. Each method returns a
 * fixed default: false for the completion check, null for single records and lists, and a null
 * list with a zero count for the paged queries. No method awaits anything, so every returned task
 * is already complete and calls may come in any order. Callers must treat null results as missing
 * data.
 */
using AutoMapper;
using BusinessRepository.IServices.IRepair;
using DataLayer.Models.Child.Company;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Child.User;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Repair;
using DataLayer.Models.Response.Inspection;
using DataLayer.Models.Response.Repair;
using DataLayer.Models.User;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace BusinessRepository.Services.Repair

{
    public class Repair_Service : IRepair_service
    {
        /// <summary>
        /// The result ignores repair_id, so every repair reads as not complete.
        /// </summary>
        public async Task<bool> CheckCompleteStatus(int repair_id, string domainname)
        {
            return false;
        }

        public async Task<Repair_System> CreateRepair(Repair_Create repair_Create, string domainname)
        {
            return null;
        } 

        public async Task<Breakdown_Reason> Createbreakdown(Breakdown_Create breakdown_Create, string domainname)
        {
            return null;
        }

        /// <summary>
        /// Paged results pair a null list with a TotalCount of 0, so code that iterates the list
        /// without a null check throws even though the count says it is empty.
        /// </summary>
        public async Task<(List<Repair_GetAll> Repair, int TotalCount)> GetRepairserviceAsync(CompanyRequestservice queryParameters, string domainname)
        {
            return (null, 0);
        }

        public async Task<Breakdown_Reason> Getbreakdown(int tripid, string domainname)
        {
            return null;
        }

        public async Task<List<inspectionList_repair>> GetInspectionByTripIdAsync(int tripId, string domainname)
        {
            return null;
        }

        public async Task<List<Repair_Logs>> GetByRepairlogID(int repairid, string domainname)
        {
            return null;
        }

        public async Task<(List<Repair_GetAll> Repair, int TotalCount)> GetRepairAsync(CompanyRequest queryParameters, string domainname)
        {
            return (null, 0);
        }

        public async Task<(List<Repair_Invoiceid> Repair, int TotalCount)> GetRepairinvoiceAsync(CompanyRequest queryParameters, string domainname)
        {
            return (null, 0);
        }

        public async Task<Repair_GetById> GetRepairById(int repair_id, string domainname)
        {
            return null;
        }

        public async Task<Repair_System> GetRepairByIdNormal(int repair_id, string domainname)
        {
            return null;
        }

        public async Task<Repair_System> UpdateRepairAsync(Repair_UpdateRequest repair_update, string domainname)
        {
            return null;
        }

        /// <summary>
        /// Returns null whatever the summary holds, so no completion data is kept.
        /// </summary>
        public async Task<Repair_System> UpdateCompleteAsync(SummaryRepair summaryRepair, string domainname)
        {
            return null;
        }

        public async Task<Repair_System> UpdateRepairStatus(Repair_Status repairComponent_update, string domainname)
        {
            return null;
        }

    }
}
