/*
 * Creates, updates and reads repair components and their invoice lines by forwarding each call to
 * a newly built Generic_Pattern and returning its result unchanged. Creation takes the parent id,
 * repair_id or invoiceid, apart from the request body. Updates take only the request model and the
 * domain name, so the record to change must be identified inside that model. No checks, state or
 * error handling sit in this class.
 */
using BusinessRepository.IServices.IRepair;
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Repair;
using DataLayer.Services;

namespace BusinessRepository.Services.Repair
{
    public class RepairComponent_Service : IRepairComponent_Service
    {
        public async Task<RepairComponents> CreateRepairComponent(RepairComponents_Create repairComponents_Create, int repair_id, string domainname)
        {
            return await new Generic_Pattern().CreateRepairComponent(repairComponents_Create, repair_id, domainname);
        }

        public async Task<RepairComponents> UpdateRepairComponentAsync(RepairComponent_Update repairComponent_update, string domainname)
        {
            return await new Generic_Pattern().UpdateRepairComponentAsync(repairComponent_update, domainname);
        }

        /// <summary>
        /// Its parameter is named repair_id, but unlike GetRepairComponentByRepairId it returns a
        /// single RepairComponents rather than a list.
        /// </summary>
        public async Task<RepairComponents> GetRepairComponentByIdNormal(int repair_id, string domainname)
        {
            return await new Generic_Pattern().GetRepairComponentByIdNormal(repair_id, domainname);
        }

        public async Task<List<RepairComponents>> GetRepairComponentByRepairId(int repair_id, string domainname)
        {
            return await new Generic_Pattern().GetRepairComponentByRepairId(repair_id, domainname);
        }

        /// <summary>
        /// The invoice id is passed separately from the request body, so the caller decides which
        /// invoice the new line joins.
        /// </summary>
        public async Task<Invoice_repaircomponents> CreateInvoicerepaircomponent(Create_Invoicerepaicomp create_Invoicerepaicomp, int invoiceid, string domainname)
        {
            return await new Generic_Pattern().CreateInvoicerepaircomponent(create_Invoicerepaicomp, invoiceid, domainname);
        }

        public async Task<Invoice_repaircomponents> UpdateInvoicerepaircomponent(Update_Invoicerepaicomp update_Invoicerepaicomp, string domainname)
        {
            return await new Generic_Pattern().UpdateInvoicerepaircomponent(update_Invoicerepaicomp, domainname);
        }

      
    }
}
