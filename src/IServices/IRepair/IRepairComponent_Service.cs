/*
 * Declares the asynchronous contract for repair components and for the invoice lines that bill
 * them, and every call takes a domainname string. The create calls take the owning repair id or
 * invoice id as a separate argument. The update calls take only their request.
 */
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Repair;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IRepair
{
    public interface IRepairComponent_Service
    {
        Task<RepairComponents> CreateRepairComponent(RepairComponents_Create repairComponents_Create, int repair_id, string domainname);
        Task<RepairComponents> UpdateRepairComponentAsync(RepairComponent_Update repairComponent_update, string domainname);
        Task<RepairComponents> GetRepairComponentByIdNormal(int repair_id, string domainname);
        /// <summary>
        /// Returns every component of one repair as a list, while GetRepairComponentByIdNormal
        /// returns a single RepairComponents.
        /// </summary>
        Task<List<RepairComponents>> GetRepairComponentByRepairId(int repair_id, string domainname);
        Task<Invoice_repaircomponents> CreateInvoicerepaircomponent(Create_Invoicerepaicomp create_Invoicerepaicomp, int invoiceid, string domainname);
        Task<Invoice_repaircomponents> UpdateInvoicerepaircomponent(Update_Invoicerepaicomp update_Invoicerepaicomp, string domainname);
    }
}
