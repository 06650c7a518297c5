/*
 * Contract of CronJobService, the type Program schedules daily through Quartz.
 */
using System.Threading.Tasks;

namespace BusinessRepository.IServices.ICronJob
{
    public interface ICronJob
    {
        Task UpdateCartStatusDaily();
    }
}
