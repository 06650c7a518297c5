using DataLayer.Data;
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Invoice;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.RepositoryFlow
{
    /// <summary>Invoice reads and status changes of a company database; T is the model the caller works with.</summary>
    public class Invoice_Repository<T> where T : class
    {
        protected readonly Child_dbcontext _context;

        public Invoice_Repository(Child_dbcontext context)
        {
            _context = context;
        }

        /// <summary>The log of one invoice, oldest first.</summary>
        public async Task<List<Invoice_Log>> GetByInvoicelogID(int invoiceid)
        {
            return await _context.Invoice_Logs.AsNoTracking()
                .Where(l => l.invoice_id == invoiceid)
                .OrderBy(l => l.id)
                .ToListAsync();
        }

        public async Task<Invoice_Creation> GetByInvoiceIdNormal(int invoiceid)
        {
            return await _context.Invoices.AsNoTracking().FirstOrDefaultAsync(i => i.id == invoiceid);
        }

        public async Task<Invoice_Creation> GetInvoiceByRefNo(string invoiceRefNo)
        {
            return await _context.Invoices.AsNoTracking().FirstOrDefaultAsync(i => i.invoice_refno == invoiceRefNo);
        }

        /// <summary>One page of the user's invoices, newest first, and the number of all that match.</summary>
        public async Task<(List<Invoice_GetAll>, int)> GetInvoiceUserBased(Invoice_Paging queryParameters)
        {
            var query = _context.Invoices.AsNoTracking().Where(i => i.user_id == queryParameters.user_id);
            if (queryParameters.status.HasValue)
                query = query.Where(i => i.status == queryParameters.status.Value);
            return await Page(query, queryParameters.SearchTerm, queryParameters.PageNumber, queryParameters.PageSize);
        }

        /// <summary>One page, newest first, of the invoices whose reference number holds the search term.</summary>
        protected static async Task<(List<Invoice_GetAll>, int)> Page(IQueryable<Invoice_Creation> query, string searchTerm, int pageNumber, int pageSize)
        {
            if (!string.IsNullOrWhiteSpace(searchTerm))
                query = query.Where(i => i.invoice_refno.Contains(searchTerm));

            var rows = query
                .OrderByDescending(i => i.id)
                .Select(i => new Invoice_GetAll
                {
                    id = i.id,
                    invoice_refno = i.invoice_refno,
                    repair_id = i.repair_id,
                    user_id = i.user_id,
                    invoice_date = i.invoice_date,
                    due_date = i.due_date,
                    total_amount = i.total_amount,
                    status = i.status
                });
            return await Paged(rows, pageNumber, pageSize);
        }

        /// <summary>One page of the rows and the number of all of them; page 1 of 10 rows when none is given.</summary>
        protected static async Task<(List<R>, int)> Paged<R>(IQueryable<R> rows, int pageNumber, int pageSize)
        {
            return await PaginationUtility<R>.GetPagedAsync(rows, pageNumber > 0 ? pageNumber : 1, pageSize > 0 ? pageSize : 10);
        }

        /// <summary>The invoice with its log when it belongs to the user; null otherwise.</summary>
        public async Task<Invoice_GetById> GetInvoiceuserById(int invoice_id, int user_id)
        {
            return await WithLog(await _context.Invoices.AsNoTracking()
                .FirstOrDefaultAsync(i => i.id == invoice_id && i.user_id == user_id));
        }

        protected async Task<Invoice_GetById> WithLog(Invoice_Creation invoice)
        {
            if (invoice == null) return null;
            return new Invoice_GetById
            {
                id = invoice.id,
                invoice_refno = invoice.invoice_refno,
                repair_id = invoice.repair_id,
                user_id = invoice.user_id,
                invoice_date = invoice.invoice_date,
                due_date = invoice.due_date,
                total_amount = invoice.total_amount,
                status = invoice.status,
                remarks = invoice.remarks,
                created_by = invoice.created_by,
                created_at = invoice.created_at,
                logs = await GetByInvoicelogID(invoice.id)
            };
        }

        /// <summary>Sets the invoice's status and logs the change; null when there is no such invoice.</summary>
        public async Task<Invoice_Creation> GetInvoicestatus(Invoice_Status invoice_Status)
        {
            var invoice = await _context.Invoices.FirstOrDefaultAsync(i => i.id == invoice_Status.id);
            if (invoice == null) return null;
            invoice.status = invoice_Status.status;
            invoice.modified_by = invoice_Status.modified_by;
            invoice.modified_at = DateTime.Now;
            _context.Invoice_Logs.Add(new Invoice_Log
            {
                invoice_id = invoice.id,
                status = invoice_Status.status,
                action = "Status changed",
                created_by = invoice_Status.modified_by,
                created_at = invoice.modified_at
            });
            await _context.SaveChangesAsync();
            return invoice;
        }
    }
}
