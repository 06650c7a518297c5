/*
 * Creates a SQL Server Child_dbcontext from a connection string supplied by the caller, unlike
 * DatabaseConnectionService, which obtains the string from a domain name.
 */
using BusinessRepository.IServices.IData;
using DataLayer.Data;
using Microsoft.EntityFrameworkCore;

namespace BusinessRepository.Services.Data
{
    public class ChildDbContextFactory : IChildDbContextFactory
    {
        public Child_dbcontext CreateDbContext(string connectionString)
        {
            var optionsBuilder = new DbContextOptionsBuilder<Child_dbcontext>();
            optionsBuilder.UseSqlServer(connectionString);
            return new Child_dbcontext(optionsBuilder.Options);
        }
    }
}
