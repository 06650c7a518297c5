/*
 * Each method opens its own context with Child_dbcontext.Create and disposes it when it returns.
 * As a result, calls share no state and every returned entity is detached from any context. Writes
 * save at once, reads are untracked, and the lookups and updates return null rather than throw
 * when nothing matches.
 */
using DataLayer.Data;
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Repair;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Services
{
    /// <summary>
    /// Repair components and the invoice lines that bill them, in the company's database. A
    /// line's total is its quantity times its unit price; an update changes only the values given.
    /// </summary>
    public partial class Generic_Pattern
    {
        /// <summary>
        /// repair_id comes from the caller, not the request, and is not checked against existing
        /// repairs here; quantity 3 at 12.50 stores a total of 37.50.
        /// </summary>
        public async Task<RepairComponents> CreateRepairComponent(RepairComponents_Create request, int repair_id, string domainname)
        {
            using var context = Child_dbcontext.Create();
            var component = new RepairComponents
            {
                repair_id = repair_id,
                component_name = request.component_name,
                description = request.description,
                quantity = request.quantity,
                unit_price = request.unit_price,
                total_price = request.quantity * request.unit_price,
                created_by = request.created_by,
                created_at = DateTime.UtcNow
            };
            context.RepairComponents.Add(component);
            await context.SaveChangesAsync();
            return component;
        }

        public async Task<RepairComponents> UpdateRepairComponentAsync(RepairComponent_Update request, string domainname)
        {
            using var context = Child_dbcontext.Create();
            // FindAsync looks the component up by its key and tracks it, so the edits below are
            // saved.
            var component = await context.RepairComponents.FindAsync(request.id);
            if (component == null)
                return null;
            component.component_name = request.component_name ?? component.component_name;
            component.description = request.description ?? component.description;
            component.quantity = request.quantity ?? component.quantity;
            component.unit_price = request.unit_price ?? component.unit_price;
            component.status = request.status ?? component.status;
            // Recomputed from the merged values, so changing only the unit price to 20 on a
            // component of quantity 3 gives 60.
            component.total_price = component.quantity * component.unit_price;
            component.modified_by = request.modified_by;
            component.modified_at = DateTime.UtcNow;
            await context.SaveChangesAsync();
            return component;
        }

        /// <summary>
        /// Untracked read of one component, or null.
        /// </summary>
        public async Task<RepairComponents> GetRepairComponentByIdNormal(int id, string domainname)
        {
            using var context = Child_dbcontext.Create();
            return await context.RepairComponents.AsNoTracking().FirstOrDefaultAsync(c => c.id == id);
        }

        public async Task<List<RepairComponents>> GetRepairComponentByRepairId(int repair_id, string domainname)
        {
            using var context = Child_dbcontext.Create();
            // Returns the same rows as the repository's GetrepaircomponentById, read through a
            // fresh context.
            return await context.RepairComponents.AsNoTracking().Where(c => c.repair_id == repair_id).OrderBy(c => c.id).ToListAsync();
        }

        public async Task<Invoice_repaircomponents> CreateInvoicerepaircomponent(Create_Invoicerepaicomp request, int invoiceid, string domainname)
        {
            using var context = Child_dbcontext.Create();
            // The line copies only the component's name; quantity and unit price come from the
            // request, so an invoice line can bill other figures than the component holds.
            var component = await context.RepairComponents.AsNoTracking().FirstOrDefaultAsync(c => c.id == request.repair_component_id);
            // Returns null when the request names no existing component, and nothing is saved
            // then.
            if (component == null)
                return null;
            var line = new Invoice_repaircomponents
            {
                invoice_id = invoiceid,
                repair_component_id = component.id,
                component_name = component.component_name,
                quantity = request.quantity,
                unit_price = request.unit_price,
                total_price = request.quantity * request.unit_price,
                created_by = request.created_by,
                created_at = DateTime.UtcNow
            };
            context.Invoice_repaircomponents.Add(line);
            await context.SaveChangesAsync();
            return line;
        }

        public async Task<Invoice_repaircomponents> UpdateInvoicerepaircomponent(Update_Invoicerepaicomp request, string domainname)
        {
            using var context = Child_dbcontext.Create();
            var line = await context.Invoice_repaircomponents.FindAsync(request.id);
            if (line == null)
                return null;
            // Only quantity and price can change on a line; its name and component link stay as
            // created.
            line.quantity = request.quantity ?? line.quantity;
            line.unit_price = request.unit_price ?? line.unit_price;
            line.total_price = line.quantity * line.unit_price;
            line.modified_by = request.modified_by;
            line.modified_at = DateTime.UtcNow;
            await context.SaveChangesAsync();
            return line;
        }
    }
}
