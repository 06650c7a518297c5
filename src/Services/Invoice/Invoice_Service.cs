/*
 * Exposes invoice and repair-component operations for one company by opening a database context
 * per call and handing the work to a repository. Every method follows the same three steps. It
 * asks a new DatabaseConnectionService for a Child_dbcontext built from the domain name, wraps
 * that context in a Repair_Repository or Invoice_Repository typed to the result model, then awaits
 * one repository method and returns its result unchanged. The context lives only for that call and
 * is disposed when the using block ends, so methods share no state and no call depends on another
 * having run first.
 */
using AutoMapper;
using BusinessRepository.IServices.IInvoice;
using BusinessRepository.Services.Data;
using DataLayer.IRepository;
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Invoice;
using DataLayer.RepositoryFlow;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Invoice
{
    /// <summary>
    /// Service class for managing invoices.
    /// </summary>
    public class Invoice_Service : IInvoice_Service
    {
        /// <summary>
        /// Creates a new invoice.
        /// </summary>
        /// <param name="invoice_Create">The details of the invoice to be created.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>The created invoice.</returns>
        public async Task<Invoice_Creation> CreateInvoice(Invoice_Create invoice_Create, string domainname)
        {
            // A fresh connection service is built on each call, so every invoice operation repeats
            // the connection-string lookup, including the half-second wait in
            // GetConnectionStringAsync.
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            // This method owns the awaited context: the using block disposes it after the return
            // value is produced, whether the repository call succeeds or throws.
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Repair_Repository<DataLayer.Models.Child.Invoice.Invoice_Creation>(dbContext);
                // Awaiting inside the using block matters: returning the task unawaited would let
                // the context be disposed while the insert is still running against it.
                return await repository.Invoicecreate(invoice_Create);
            }
        }

        /// <summary>
        /// Retrieves a list of repair components by ID.
        /// </summary>
        /// <param name="id">The ID of the repair components.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>A list of repair components.</returns>
        public async Task<List<RepairComponents>> GetrepaircomponentById(int id, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                // The repository is typed to RepairComponents here, and the id is passed through
                // with no range or existence check at this layer.
                var repository = new Repair_Repository<DataLayer.Models.Child.Repair.RepairComponents>(dbContext);
                return await repository.GetrepaircomponentById(id);
            }
        }

        /// <summary>
        /// Retrieves an invoice by its ID.
        /// </summary>
        /// <param name="invoice_id">The ID of the invoice.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>The invoice details.</returns>
        public async Task<Invoice_GetById> GetInvoiceById(int invoice_id, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                // Invoice_GetById and Invoice_Creation reads go through Repair_Repository, while
                // the log, reference-number, user-based and status lookups further down go through
                // Invoice_Repository.
                var repository = new Repair_Repository<DataLayer.Models.Response.Invoice.Invoice_GetById>(dbContext);
                return await repository.GetInvoiceById(invoice_id);
            }
        }

        /// <summary>
        /// Deletes an invoice by its ID.
        /// </summary>
        /// <param name="id">The ID of the invoice to delete.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>True if the invoice is successfully deleted, otherwise false.</returns>
        public async Task<bool> Deleteinvoice(int id, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                // Deletion reuses Repair_Repository typed to Invoice_Creation, the same type used
                // for create and update, and the bool from Deleteinvoice is returned as is, with
                // no exception translation here.
                var repository = new Repair_Repository<DataLayer.Models.Child.Invoice.Invoice_Creation>(dbContext);
                return await repository.Deleteinvoice(id);
            }
        }

        /// <summary>
        /// Retrieves a list of invoices.
        /// </summary>
        /// <param name="queryParameters">The query parameters for paging and filtering.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>A tuple containing a list of invoices and the total count.</returns>
        public async Task<(List<Invoice_GetAll>, int)> GetInvoiceAsync(CompanyRequest queryParameters, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Repair_Repository<DataLayer.Models.Response.Invoice.Invoice_GetAll>(dbContext);
                // The tuple is passed back untouched: the list is the page of Invoice_GetAll rows
                // and the int is the total count, both computed by GetInvoiceAsync from the
                // CompanyRequest values.
                return await repository.GetInvoiceAsync(queryParameters);
            }
        }

        /// <summary>
        /// Updates an invoice.
        /// </summary>
        /// <param name="invoice_Update">The details of the invoice to be updated.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>The updated invoice.</returns>
        public async Task<Invoice_Creation> UpdateInvoice(Invoice_Update invoice_Update, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Repair_Repository<DataLayer.Models.Child.Invoice.Invoice_Creation>(dbContext);
                // UpdateInvoice takes an Invoice_Update but returns an Invoice_Creation, the model
                // the repository hands back, and repository errors reach the caller after the
                // context has been disposed.
                return await repository.InvoiceUpdate(invoice_Update);
            }
        }

        /// <summary>
        /// Retrieves a list of invoice logs by invoice ID.
        /// </summary>
        /// <param name="invoiceid">The ID of the invoice.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>A list of invoice logs.</returns>
        public async Task<List<Invoice_Log>> GetByInvoicelogID(int invoiceid, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                // Log lookups switch to Invoice_Repository, and the list for one invoice id is
                // returned as the repository builds it.
                var repository = new Invoice_Repository<Invoice_Log>(dbContext);
                return await repository.GetByInvoicelogID(invoiceid);
            }
        }

        /// <summary>
        /// Retrieves an invoice by its ID.
        /// </summary>
        /// <param name="invoiceid">The ID of the invoice.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>The invoice details.</returns>
        public async Task<Invoice_Creation> GetByInvoiceIdNormal(int invoiceid, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Invoice_Repository<Invoice_Creation>(dbContext);
                // This returns the Invoice_Creation form of an invoice, unlike GetInvoiceById,
                // which returns the Invoice_GetById response model for the same kind of id.
                return await repository.GetByInvoiceIdNormal(invoiceid);
            }
        }

        /// <summary>
        /// Retrieves an invoice by its reference number.
        /// </summary>
        /// <param name="invoiceRefNo">The reference number of the invoice.</param>
        /// <param name="domainName">The domain name.</param>
        /// <returns>The invoice details.</returns>
        public async Task<Invoice_Creation> GetInvoiceByRefNo(string invoiceRefNo, string domainName)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainName))
            {
                var repository = new Invoice_Repository<Invoice_Creation>(dbContext);
                // The reference number is a string key forwarded unchanged, because nothing here
                // trims or normalises it before GetInvoiceByRefNo sees it.
                return await repository.GetInvoiceByRefNo(invoiceRefNo);
            }
        }

        /// <summary>
        /// Retrieves a list of invoices for a specific user.
        /// </summary>
        /// <param name="queryParameters">The query parameters for paging and filtering.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>A tuple containing a list of invoices and the total count.</returns>
        public async Task<(List<Invoice_GetAll>, int)> GetInvoiceuserbased(Invoice_Paging queryParameters, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Invoice_Repository<Invoice_GetAll>(dbContext);
                // User-scoped paging takes Invoice_Paging rather than CompanyRequest and calls
                // GetInvoiceUserBased, but returns the same list-and-total tuple shape as
                // GetInvoiceAsync.
                return await repository.GetInvoiceUserBased(queryParameters);
            }
        }

        /// <summary>
        /// Retrieves an invoice by its ID for a specific user.
        /// </summary>
        /// <param name="invoice_id">The ID of the invoice.</param>
        /// <param name="user_id">The ID of the user.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>The invoice details.</returns>
        public async Task<Invoice_GetById> GetInvoiceuserById(int invoice_id,int user_id,string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Invoice_Repository<DataLayer.Models.Response.Invoice.Invoice_GetById>(dbContext);
                // Both ids are forwarded together to GetInvoiceuserById, and this layer does no
                // filtering of its own.
                return await repository.GetInvoiceuserById(invoice_id,user_id);
            }
        }

        /// <summary>
        /// Retrieves invoices by their status.
        /// </summary>
        /// <param name="invoice_Status">The status details of the invoice.</param>
        /// <param name="domainname">The domain name.</param>
        /// <returns>The invoice details.</returns>
        public async Task<Invoice_Creation> GetInvoicestatus(Invoice_Status invoice_Status, string domainname)
        {
            DatabaseConnectionService databaseConnectionService = new DatabaseConnectionService();
            using (var dbContext = await databaseConnectionService.CreateCompanyDbContextAsync(domainname))
            {
                var repository = new Invoice_Repository<DataLayer.Models.Child.Invoice.Invoice_Creation>(dbContext);
                // Despite the plural in its summary, GetInvoicestatus returns a single
                // Invoice_Creation, selected by the repository from the Invoice_Status request.
                return await repository.GetInvoicestatus(invoice_Status);
            }
        }
    }
}
