using AutoMapper;
using BusinessRepository.IServices.IRepair;
using BusinessRepository.Services.Data;
using DataLayer.Models.Child.Company;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Child.User;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Repair;
using DataLayer.Models.Response.Inspection;
using DataLayer.Models.Response.Repair;
using DataLayer.Models.User;
using DataLayer.RepositoryFlow;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace BusinessRepository.Services.Repair

{
    public class Repair_Service : IRepair_service
    {
        public async Task<bool> CheckCompleteStatus(int repair_id, string domainname)
        {
            return await InCompany(domainname, repository => repository.CheckCompleteStatus(repair_id));
        }

        public async Task<Repair_System> CreateRepair(Repair_Create repair_Create, string domainname)
        {
            return await InCompany(domainname, repository => repository.CreateRepair(repair_Create));
        } 

        public async Task<Breakdown_Reason> Createbreakdown(Breakdown_Create breakdown_Create, string domainname)
        {
            return await InCompany(domainname, repository => repository.Createbreakdown(breakdown_Create));
        }

        public async Task<(List<Repair_GetAll> Repair, int TotalCount)> GetRepairserviceAsync(CompanyRequestservice queryParameters, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetRepairserviceAsync(queryParameters));
        }

        public async Task<Breakdown_Reason> Getbreakdown(int tripid, string domainname)
        {
            return await InCompany(domainname, repository => repository.Getbreakdown(tripid));
        }

        public async Task<List<inspectionList_repair>> GetInspectionByTripIdAsync(int tripId, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetInspectionByTripIdAsync(tripId));
        }

        public async Task<List<Repair_Logs>> GetByRepairlogID(int repairid, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetByRepairlogID(repairid));
        }

        public async Task<(List<Repair_GetAll> Repair, int TotalCount)> GetRepairAsync(CompanyRequest queryParameters, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetRepairAsync(queryParameters));
        }

        public async Task<(List<Repair_Invoiceid> Repair, int TotalCount)> GetRepairinvoiceAsync(CompanyRequest queryParameters, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetRepairinvoiceAsync(queryParameters));
        }

        public async Task<Repair_GetById> GetRepairById(int repair_id, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetRepairById(repair_id));
        }

        public async Task<Repair_System> GetRepairByIdNormal(int repair_id, string domainname)
        {
            return await InCompany(domainname, repository => repository.GetRepairByIdNormal(repair_id));
        }

        public async Task<Repair_System> UpdateRepairAsync(Repair_UpdateRequest repair_update, string domainname)
        {
            return await InCompany(domainname, repository => repository.UpdateRepair(repair_update));
        }

        public async Task<Repair_System> UpdateCompleteAsync(SummaryRepair summaryRepair, string domainname)
        {
            return await InCompany(domainname, repository => repository.CompleteRepair(summaryRepair));
        }

        public async Task<Repair_System> UpdateRepairStatus(Repair_Status repairComponent_update, string domainname)
        {
            return await InCompany(domainname, repository => repository.UpdateRepairStatus(repairComponent_update));
        }

        /// <summary>
        /// Runs the work on a repository over the company's context, opened from the domain name as
        /// Invoice_Service opens it; the context lives for this call only.
        /// </summary>
        private static async Task<R> InCompany<R>(string domainname, Func<Repair_Repository<Repair_System>, Task<R>> work)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                return await work(new Repair_Repository<Repair_System>(dbContext));
            }
        }

    }
}
