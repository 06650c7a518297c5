/*
 * Creates a Child_dbcontext from a connection string that the caller supplies.
 */
using DataLayer.Data;

namespace BusinessRepository.IServices.IData
{
    public interface IChildDbContextFactory
    {

        Child_dbcontext CreateDbContext(string connectionString);

    }
}
