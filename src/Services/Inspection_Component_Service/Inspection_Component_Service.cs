/*
 * Lists the components of one inspection from a company database. It opens a context from the
 * domain name, queries it through Inspection_ComponentsRepository, and disposes the context when
 * the call ends.
 */
using AutoMapper;
using BusinessRepository.IServices.IInspection_Components;
using BusinessRepository.Services.Data;
using DataLayer.Data;
using DataLayer.IRepository;
using DataLayer.Models.CheckList;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Master.Inspection_Driver;
using DataLayer.Models.Request.Checklist;
using DataLayer.RepositoryFlow;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Inspection_Component_Service
{
    /// <summary>
    /// Holds no state: each call builds its own connection service, context and repository.
    /// </summary>
    public class Inspection_Component_Service : IInspection_Component_Service
    {
        /// <summary>
        /// Retrieves all inspection components based on the inspection reference ID.
        /// </summary>
        /// <param name="inspection_Refid">The inspection reference ID.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>A collection of inspection components.</returns>
        public async Task<IEnumerable<Inspection_Components>> GetAllInspectionComponents(string inspection_Refid, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                Inspection_ComponentsRepository inspection_Components = new Inspection_ComponentsRepository(dbContext);
                // Awaited inside the using block so the query finishes before the context is
                // disposed, and the enumerable is returned as the repository produced it.
                return await inspection_Components.GetAllInspectionComponents(inspection_Refid);
            }
        }
    }
}
