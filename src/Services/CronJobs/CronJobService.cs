/*
 * Quartz job that writes a start line to the console, runs UpdateCartStatusDaily, then writes an
 * end line.
 */
using BusinessRepository.IServices.ICronJob;
using BusinessRepository.Services.Invoice;
using DataLayer.Data;
using DataLayer.IRepository;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Response.Invoice;
using DataLayer.RepositoryFlow;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Quartz;
using System;
using System.Threading.Tasks;

namespace BusinessRepository.Services.CronJobs
{
    public partial class CronJobService : IJob
    {
        /// <summary>
        /// Executes the CronJob to update repair cart status daily.
        /// </summary>
        /// <param name="context">The job execution context.</param>
        public async Task Execute(IJobExecutionContext context)
        {
            Console.WriteLine("CronJobService Started");
            // Awaited so the end line prints only after the update finishes; if
            // UpdateCartStatusDaily throws, the end line is skipped and the exception propagates
            // out of Execute.
            await UpdateCartStatusDaily();
            Console.WriteLine("CronJobService Ended");
        }
    }
}
