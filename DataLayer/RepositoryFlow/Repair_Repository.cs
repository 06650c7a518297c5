using DataLayer.Data;
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Invoice;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.RepositoryFlow
{
    /// <summary>
    /// Invoices of repairs in a company database: creation, update and deletion (each logged or
    /// removed with its log and lines), reads, and the components of a repair. T is the model the
    /// caller works with.
    /// </summary>
    public class Repair_Repository<T> : Invoice_Repository<T> where T : class
    {
        public Repair_Repository(Child_dbcontext context) : base(context) { }

        public async Task<Invoice_Creation> Invoicecreate(Invoice_Create request)
        {
            var invoice = new Invoice_Creation
            {
                invoice_refno = $"INV-{DateTime.UtcNow:yyyyMMddHHmmssfff}",
                repair_id = request.repair_id,
                user_id = request.user_id,
                invoice_date = request.invoice_date ?? DateTime.UtcNow,
                due_date = request.due_date,
                total_amount = request.total_amount,
                status = 1,
                remarks = request.remarks,
                created_by = request.created_by,
                created_at = DateTime.UtcNow
            };
            _context.Invoices.Add(invoice);
            await _context.SaveChangesAsync();
            await Log(invoice, "Created", request.created_by);
            return invoice;
        }

        public async Task<Invoice_Creation> InvoiceUpdate(Invoice_Update request)
        {
            var invoice = await _context.Invoices.FirstOrDefaultAsync(i => i.id == request.id);
            if (invoice == null) return null;
            invoice.invoice_date = request.invoice_date ?? invoice.invoice_date;
            invoice.due_date = request.due_date ?? invoice.due_date;
            invoice.total_amount = request.total_amount ?? invoice.total_amount;
            invoice.remarks = request.remarks ?? invoice.remarks;
            invoice.modified_by = request.modified_by;
            invoice.modified_at = DateTime.UtcNow;
            await Log(invoice, "Updated", request.modified_by);
            return invoice;
        }

        private async Task Log(Invoice_Creation invoice, string action, string by)
        {
            _context.Invoice_Logs.Add(new Invoice_Log { invoice_id = invoice.id, status = invoice.status, action = action, created_by = by, created_at = DateTime.UtcNow });
            await _context.SaveChangesAsync();
        }

        public async Task<bool> Deleteinvoice(int id)
        {
            var invoice = await _context.Invoices.FirstOrDefaultAsync(i => i.id == id);
            if (invoice == null) return false;
            await _context.Invoice_Logs.Where(l => l.invoice_id == id).ExecuteDeleteAsync();
            await _context.Invoice_repaircomponents.Where(l => l.invoice_id == id).ExecuteDeleteAsync();
            _context.Invoices.Remove(invoice);
            await _context.SaveChangesAsync();
            return true;
        }

        public async Task<Invoice_GetById> GetInvoiceById(int invoice_id)
        {
            return await WithLog(await _context.Invoices.AsNoTracking().FirstOrDefaultAsync(i => i.id == invoice_id));
        }

        public async Task<(List<Invoice_GetAll>, int)> GetInvoiceAsync(CompanyRequest queryParameters)
        {
            return await Page(_context.Invoices.AsNoTracking(), queryParameters.SearchTerm, queryParameters.PageNumber, queryParameters.PageSize);
        }

        /// <summary>The components of the repair.</summary>
        public async Task<List<RepairComponents>> GetrepaircomponentById(int repair_id)
        {
            return await _context.RepairComponents.AsNoTracking().Where(c => c.repair_id == repair_id).OrderBy(c => c.id).ToListAsync();
        }
    }
}
