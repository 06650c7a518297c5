/*
 * Declares company master-data operations: listing, lookup by request object or by plain id,
 * update, status change, delete, a filtered list returned with a total, and active and inactive
 * counts. AuthenticationMiddleware calls GetByCompanyIdNormal on requests whose token validates
 * and rejects a company with status 2.
 */
using DataLayer.Models.Master.Company;
using DataLayer.Models.Request.Company;
using DataLayer.Models.Request.Tutorial;
using System.Collections.Generic;
using System.Threading.Tasks;
using DataLayer.Models.Response.Company;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Child.Mob_Notification;

namespace BusinessRepository.IServices.ICompany
{
    public interface ICompany_Service
    {
        Task<IEnumerable<company>> GetCompannies();

        Task<company> GetByCompanyId(Company_Getid company_Getid);

        Task<company> UpdateCompanyAsync(Company_Update company_Update);

        Task<bool> UpdateCompanyStatus(Update_Status update_Status);

        Task<bool> DeleteCompanyAsync(int id);

        Task<company> GetByCompanyIdNormal(int id);

        Task<(List<CompanyData> Users, int TotalItems)> GetCompaniesAsync(CompanyRequest queryParameters);

        Task<int> GetActiveCompanyCountAsync();

        Task<(int ActiveCount, int InactiveCount)> GetActiveAndInactiveCompanyCountsAsync();
    }
}
