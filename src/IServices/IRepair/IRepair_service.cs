/*
 * Declares the asynchronous contract for repairs, their breakdown reasons, logs and linked
 * inspections, and every method takes a domainname string. The listing calls return a tuple of
 * rows and an int TotalCount. A repair can be read in two shapes: a Repair_GetById response, or
 * the plain Repair_System entity that the update calls also return.
 */
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Repair;
using DataLayer.Models.Response.Inspection;
using DataLayer.Models.Response.Repair;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IRepair
{
    public interface IRepair_service
    {
        Task<bool> CheckCompleteStatus(int repair_id, string domainname);
        Task<Repair_System> CreateRepair(Repair_Create repair_Create, string domainname);
        Task<Breakdown_Reason> Createbreakdown(Breakdown_Create breakdown_Create, string domainname);
        Task<(List<Repair_GetAll> Repair, int TotalCount)> GetRepairserviceAsync(CompanyRequestservice queryParameters, string domainname);
        /// <summary>
        /// Breakdown reasons are looked up by trip id, not by repair id.
        /// </summary>
        Task<Breakdown_Reason> Getbreakdown(int tripid, string domainname);
        Task<List<inspectionList_repair>> GetInspectionByTripIdAsync(int tripId, string domainname);
        Task<List<Repair_Logs>> GetByRepairlogID(int repairid, string domainname);
        Task<(List<Repair_GetAll> Repair, int TotalCount)> GetRepairAsync(CompanyRequest queryParameters, string domainname);
        Task<(List<Repair_Invoiceid> Repair, int TotalCount)> GetRepairinvoiceAsync(CompanyRequest queryParameters, string domainname);
        Task<Repair_GetById> GetRepairById(int repair_id, string domainname);
        Task<Repair_System> GetRepairByIdNormal(int repair_id, string domainname);
        /// <summary>
        /// Three update paths return the saved Repair_System: a full update request, a completion
        /// summary and a status-only change.
        /// </summary>
        Task<Repair_System> UpdateRepairAsync(Repair_UpdateRequest repair_update, string domainname);
        Task<Repair_System> UpdateCompleteAsync(SummaryRepair summaryRepair, string domainname);
        Task<Repair_System> UpdateRepairStatus(Repair_Status repairComponent_update, string domainname);
    }
}
