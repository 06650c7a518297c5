/*
 * Declares invoice operations on a company database chosen by domain name. They cover create,
 * update, delete, lookup by id or reference number, status change, invoice logs, repair components
 * by id, and filtered lists returned with a total, either across all users or per user through
 * Invoice_Paging.
 */
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Invoice;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IInvoice
{
    public interface IInvoice_Service
    {
        Task<Invoice_Creation> CreateInvoice(Invoice_Create invoice_Create, string domainname);
        Task<List<DataLayer.Models.Child.Repair.RepairComponents>> GetrepaircomponentById(int id, string domainname);
        /// <summary>
        /// Two single-invoice reads exist: this one returns the Invoice_GetById shape, while
        /// GetByInvoiceIdNormal returns the Invoice_Creation entity type.
        /// </summary>
        Task<Invoice_GetById> GetInvoiceById(int invoice_id, string domainname);
        Task<bool> Deleteinvoice(int id, string domainname);
        Task<(List<Invoice_GetAll> items, int totalItems)> GetInvoiceAsync(CompanyRequest queryParameters, string domainname);
        Task<Invoice_Creation> UpdateInvoice(Invoice_Update invoice_Update, string domainname);
        Task<List<Invoice_Log>> GetByInvoicelogID(int invoiceid, string domainname);
        Task<Invoice_Creation> GetByInvoiceIdNormal(int invoiceid, string domainname);
        Task<Invoice_Creation> GetInvoiceByRefNo(string invoiceRefNo, string domainName);
        Task<(List<Invoice_GetAll> items, int totalItems)> GetInvoiceuserbased(Invoice_Paging queryParameters, string domainname);
        /// <summary>
        /// Takes a user id in addition to the invoice id, whereas GetInvoiceById takes the invoice
        /// id alone.
        /// </summary>
        Task<Invoice_GetById> GetInvoiceuserById(int invoice_id, int user_id, string domainname);
        Task<Invoice_Creation> GetInvoicestatus(Invoice_Status invoice_Status, string domainname);

    }
}
