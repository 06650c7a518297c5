/*
 * Maps a domain name to a connection string, or directly to a Child_dbcontext; Checklist_Service
 * gets its contexts through the second method.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using DataLayer.Data;

namespace BusinessRepository.IServices.IData
{
    public interface IDatabaseConnectionService
    {
        Task<string> GetConnectionStringAsync(string domainName);
        Task<Child_dbcontext> CreateCompanyDbContextAsync(string domainName);
    }
}
