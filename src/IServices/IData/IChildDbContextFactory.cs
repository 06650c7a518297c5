using DataLayer.Data;
using BusinessRepository.IServices.IData.AppLogger;

namespace BusinessRepository.IServices.IData
{
    public interface IChildDbContextFactory
    {

        Child_dbcontext CreateDbContext(string connectionString);

    }
}
