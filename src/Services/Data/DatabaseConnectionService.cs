/*
 * Builds a SQL Server Child_dbcontext for a company: CreateCompanyDbContextAsync fetches a
 * connection string and constructs the context from it, and the caller owns and must dispose the
 * result.
 */
using DataLayer.Data;
using BusinessRepository.IServices.IData;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Data
{
    public class DatabaseConnectionService : IDatabaseConnectionService
    {
        public async Task<string> GetConnectionStringAsync(string domainName)
        {
            // Every call waits 500 ms, and the returned string is the same whatever domainName is
            // passed.
            await Task.Delay(500);
            return DbSettings.ConnectionString;
        }

        public async Task<Child_dbcontext> CreateCompanyDbContextAsync(string domainName)
        {
            var connectionString = await GetConnectionStringAsync(domainName);
            var dbContextOptions = new DbContextOptionsBuilder<Child_dbcontext>()
                .UseSqlServer(connectionString)
                .Options;

            return new Child_dbcontext(dbContextOptions);
        }
    }
}
