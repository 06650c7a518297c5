/*
 * The other half of CronJobService: the daily update of the repair cart. A repair that has been
 * billed on an invoice and is not yet closed is marked completed (status 3, as the repair code
 * completes one).
 */
using BusinessRepository.IServices.ICronJob;
using DataLayer.Data;
using DataLayer.Models.Child.Repair;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.CronJobs
{
    public partial class CronJobService : ICronJob
    {
        public async Task UpdateCartStatusDaily()
        {
            using var context = Child_dbcontext.Create();
            var invoiced = context.Invoices.Select(i => i.repair_id);
            var repairs = await context.Repairs
                .Where(r => r.completed_at == null && invoiced.Contains(r.id)).ToListAsync();
            foreach (var repair in repairs)
            {
                repair.status = 3;
                repair.completed_at = DateTime.UtcNow;
            }
            await context.SaveChangesAsync();
        }
    }
}
