/*
 * Returns the Inspection_Components for one inspection reference id and, like the checklist
 * service, takes a domain name next to it.
 */
using DataLayer.Models.Child.Repair;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IInspection_Components
{
    public interface IInspection_Component_Service
    {
        Task<IEnumerable<Inspection_Components>> GetAllInspectionComponents(string inspection_Refid,string domainname);
    }
}
