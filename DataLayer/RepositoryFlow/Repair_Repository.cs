/*
 * Keeps the repair and invoice records of one company database through the context passed in, on
 * top of the inherited invoice reads and paging helpers. Writes load or build an entity, change it
 * and persist it with SaveChangesAsync. Most then append a log row through one of the two private
 * Log overloads, and that overload's own SaveChangesAsync is what stores an update. Every repair
 * change goes through Change, which finds the tracked row, applies a delegate and stamps who and
 * when. Reads use AsNoTracking, and the paged lists filter, sort newest first by id, project, and
 * hand the rows to the inherited Paged.
 */
using DataLayer.Data;
using DataLayer.Models.Child.Invoice;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Repair;
using DataLayer.Models.Response.Inspection;
using DataLayer.Models.Response.Invoice;
using DataLayer.Models.Response.Repair;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.RepositoryFlow
{
    /// <summary>
    /// Repairs and their invoices in a company database. Invoices: creation, update and deletion
    /// (each logged or removed with its log and lines), reads, and the components of a repair.
    /// Repairs (status 1 pending, 2 in progress, 3 completed): creation, update, status change and
    /// completion, each logged; pages, reads and the breakdown reasons of trips. T is the model the
    /// caller works with.
    /// </summary>
    public class Repair_Repository<T> : Invoice_Repository<T> where T : class
    {
        /// <summary>
        /// Shares the context with the base class through its protected field, so the invoice and
        /// repair work of one instance uses one change tracker.
        /// </summary>
        public Repair_Repository(Child_dbcontext context) : base(context) { }

        /// <summary>
        /// Creates an invoice in status 1 and logs it; the reference number is INV- followed by the
        /// current UTC time to the millisecond as 17 digits, and invoice_date falls back to now
        /// when the request gives none.
        /// </summary>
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
            // Saved before logging because the log row needs the id the database assigns to the
            // invoice.
            await _context.SaveChangesAsync();
            await Log(invoice, "Created", request.created_by);
            return invoice;
        }

        /// <summary>
        /// Changes only the fields the request gives, keeping current values for nulls, and returns
        /// null for an unknown id; nothing is saved here, because the SaveChangesAsync inside Log
        /// stores these changes together with the log row.
        /// </summary>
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

        /// <summary>
        /// Appends a log row carrying the invoice's current status and saves the context, which
        /// also stores any pending changes to the invoice itself.
        /// </summary>
        private async Task Log(Invoice_Creation invoice, string action, string by)
        {
            _context.Invoice_Logs.Add(new Invoice_Log { invoice_id = invoice.id, status = invoice.status, action = action, created_by = by, created_at = DateTime.UtcNow });
            await _context.SaveChangesAsync();
        }

        /// <summary>
        /// Removes the invoice with its log and its repair-component lines; returns false when no
        /// invoice has the id.
        /// </summary>
        public async Task<bool> Deleteinvoice(int id)
        {
            var invoice = await _context.Invoices.FirstOrDefaultAsync(i => i.id == id);
            if (invoice == null) return false;
            // ExecuteDeleteAsync runs its delete in the database at once, apart from the change
            // tracker, so these rows are gone before the invoice's own removal is saved below.
            await _context.Invoice_Logs.Where(l => l.invoice_id == id).ExecuteDeleteAsync();
            await _context.Invoice_repaircomponents.Where(l => l.invoice_id == id).ExecuteDeleteAsync();
            _context.Invoices.Remove(invoice);
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// Returns any invoice by id with its log and makes no owner check, unlike the inherited
        /// GetInvoiceuserById.
        /// </summary>
        public async Task<Invoice_GetById> GetInvoiceById(int invoice_id)
        {
            return await WithLog(await _context.Invoices.AsNoTracking().FirstOrDefaultAsync(i => i.id == invoice_id));
        }

        /// <summary>
        /// Lists all invoices of the database, filtered only by the search term, through the
        /// inherited Page.
        /// </summary>
        public async Task<(List<Invoice_GetAll>, int)> GetInvoiceAsync(CompanyRequest queryParameters)
        {
            return await Page(_context.Invoices.AsNoTracking(), queryParameters.SearchTerm, queryParameters.PageNumber, queryParameters.PageSize);
        }

        /// <summary>The components of the repair.</summary>
        public async Task<List<RepairComponents>> GetrepaircomponentById(int repair_id)
        {
            // Untracked, so the returned components can't be saved back through this context.
            return await _context.RepairComponents.AsNoTracking().Where(c => c.repair_id == repair_id).OrderBy(c => c.id).ToListAsync();
        }

        /// <summary>A new pending repair; its reference number comes from its id.</summary>
        public async Task<Repair_System> CreateRepair(Repair_Create request)
        {
            var repair = new Repair_System
            {
                inspection_id = request.inspection_id,
                trip_id = request.trip_id,
                user_id = request.user_id,
                vehicle_no = request.vehicle_no,
                description = request.description,
                status = 1,
                start_date = request.start_date,
                end_date = request.end_date,
                created_by = request.created_by,
                created_at = DateTime.UtcNow
            };
            _context.Repairs.Add(repair);
            await _context.SaveChangesAsync();
            // The id only exists after the first save, so the reference is set afterwards and
            // stored by the save in Log; id 42 gives REP-000042, and ids past 999999 simply get
            // more digits.
            repair.repair_refno = $"REP-{repair.id:D6}";
            return await Log(repair, "Created", request.created_by);
        }

        public async Task<Repair_System> UpdateRepair(Repair_UpdateRequest request)
        {
            // Null request fields keep the repair's current values, and the status is left
            // unchanged.
            return await Change(request.id, "Updated", request.modified_by, repair =>
            {
                repair.vehicle_no = request.vehicle_no ?? repair.vehicle_no;
                repair.description = request.description ?? repair.description;
                repair.start_date = request.start_date ?? repair.start_date;
                repair.end_date = request.end_date ?? repair.end_date;
            });
        }

        public async Task<Repair_System> UpdateRepairStatus(Repair_Status request)
        {
            // Sets whatever status the request holds with no range check here, and the log row
            // records the new value.
            return await Change(request.id, "Status changed", request.modified_by, repair => repair.status = request.status);
        }

        /// <summary>Completes the repair; the summary goes into its log line.</summary>
        public async Task<Repair_System> CompleteRepair(SummaryRepair request)
        {
            // A blank summary gives the action Completed; a summary of worn brake pads gives
            // Completed: worn brake pads.
            var action = string.IsNullOrWhiteSpace(request.summary) ? "Completed" : "Completed: " + request.summary;
            return await Change(request.repair_id, action, request.modified_by, repair =>
            {
                // Status 3 is the completed state that CheckCompleteStatus and the status filters
                // look for.
                repair.status = 3;
                repair.completed_at = request.completed_at ?? DateTime.UtcNow;
            });
        }

        /// <summary>Applies the change to the repair and logs it; null when there is no such repair.</summary>
        private async Task<Repair_System> Change(int repair_id, string action, string by, Action<Repair_System> change)
        {
            // Loaded tracked, unlike the reads, so the delegate's edits and the stamps below are
            // saved by Log.
            var repair = await _context.Repairs.FirstOrDefaultAsync(r => r.id == repair_id);
            if (repair == null) return null;
            change(repair);
            repair.modified_by = by;
            repair.modified_at = DateTime.UtcNow;
            return await Log(repair, action, by);
        }

        /// <summary>
        /// Appends a repair log row with the repair's status after the change and saves, which also
        /// persists the pending edits to the repair.
        /// </summary>
        private async Task<Repair_System> Log(Repair_System repair, string action, string by)
        {
            _context.Repair_Logs.Add(new Repair_Logs { repair_id = repair.id, status = repair.status, action = action, created_by = by, created_at = DateTime.UtcNow });
            await _context.SaveChangesAsync();
            return repair;
        }

        /// <summary>True when the repair is completed or has components and all of them are; false for an unknown repair.</summary>
        public async Task<bool> CheckCompleteStatus(int repair_id)
        {
            var repair = await GetRepairByIdNormal(repair_id);
            if (repair == null) return false;
            var components = await GetrepaircomponentById(repair_id);
            // Status 2 with components of status 3 and 3 gives true, while status 2 with no
            // components gives false; the Count check is needed because All would be true on an
            // empty list.
            return repair.status == 3 || (components.Count > 0 && components.All(c => c.status == 3));
        }

        /// <summary>
        /// Untracked single repair, or null; used by the reads and by the completion check.
        /// </summary>
        public async Task<Repair_System> GetRepairByIdNormal(int repair_id)
        {
            return await _context.Repairs.AsNoTracking().FirstOrDefaultAsync(r => r.id == repair_id);
        }

        /// <summary>The repair with its components and its log; null when there is no such repair.</summary>
        public async Task<Repair_GetById> GetRepairById(int repair_id)
        {
            // The components and the log are loaded with two further queries once the repair is
            // found.
            var repair = await GetRepairByIdNormal(repair_id);
            if (repair == null) return null;
            return new Repair_GetById
            {
                id = repair.id,
                repair_refno = repair.repair_refno,
                inspection_id = repair.inspection_id,
                user_id = repair.user_id,
                vehicle_no = repair.vehicle_no,
                description = repair.description,
                status = repair.status,
                start_date = repair.start_date,
                end_date = repair.end_date,
                completed_at = repair.completed_at,
                components = await GetrepaircomponentById(repair_id),
                logs = await GetByRepairlogID(repair_id)
            };
        }

        /// <summary>The log of one repair, oldest first.</summary>
        public async Task<List<Repair_Logs>> GetByRepairlogID(int repairid)
        {
            return await _context.Repair_Logs.AsNoTracking().Where(l => l.repair_id == repairid).OrderBy(l => l.id).ToListAsync();
        }

        /// <summary>
        /// Lists every repair of the database, searched and paged through PageRepairs.
        /// </summary>
        public async Task<(List<Repair_GetAll>, int)> GetRepairAsync(CompanyRequest queryParameters)
        {
            return await PageRepairs(_context.Repairs.AsNoTracking(), queryParameters.SearchTerm, queryParameters.PageNumber, queryParameters.PageSize);
        }

        /// <summary>One page of the repairs of the user (a service manager), of the status when one is given.</summary>
        public async Task<(List<Repair_GetAll>, int)> GetRepairserviceAsync(CompanyRequestservice queryParameters)
        {
            var query = _context.Repairs.AsNoTracking().Where(r => r.user_id == queryParameters.user_id);
            // The status filter applies only when status has a value; without one, every status of
            // the user is listed.
            if (queryParameters.status.HasValue)
                query = query.Where(r => r.status == queryParameters.status.Value);
            return await PageRepairs(query, queryParameters.SearchTerm, queryParameters.PageNumber, queryParameters.PageSize);
        }

        /// <summary>One page of repairs, each with the id of its latest invoice (null when it has none).</summary>
        public async Task<(List<Repair_Invoiceid>, int)> GetRepairinvoiceAsync(CompanyRequest queryParameters)
        {
            // The latest invoice is picked by a correlated subquery per repair, highest invoice id
            // first; the cast to int? makes a repair with no invoice give null rather than 0.
            var rows = Searched(_context.Repairs.AsNoTracking(), queryParameters.SearchTerm).Select(r => new Repair_Invoiceid
            {
                id = r.id,
                repair_refno = r.repair_refno,
                vehicle_no = r.vehicle_no,
                status = r.status,
                invoice_id = _context.Invoices.Where(i => i.repair_id == r.id).OrderByDescending(i => i.id).Select(i => (int?)i.id).FirstOrDefault()
            });
            // Paged directly because this projection differs from Repair_GetAll.
            return await Paged(rows, queryParameters.PageNumber, queryParameters.PageSize);
        }

        /// <summary>
        /// Shared by both repair lists: search and ordering come from Searched, then the rows are
        /// projected to the list shape and paged by the inherited Paged, which defaults to page 1
        /// of 10 rows.
        /// </summary>
        private static async Task<(List<Repair_GetAll>, int)> PageRepairs(IQueryable<Repair_System> query, string searchTerm, int pageNumber, int pageSize)
        {
            var rows = Searched(query, searchTerm).Select(r => new Repair_GetAll
            {
                id = r.id,
                repair_refno = r.repair_refno,
                inspection_id = r.inspection_id,
                user_id = r.user_id,
                vehicle_no = r.vehicle_no,
                status = r.status,
                start_date = r.start_date,
                end_date = r.end_date,
                created_at = r.created_at
            });
            return await Paged(rows, pageNumber, pageSize);
        }

        /// <summary>Newest first, the repairs whose reference or vehicle number holds the search term.</summary>
        private static IQueryable<Repair_System> Searched(IQueryable<Repair_System> query, string searchTerm)
        {
            if (!string.IsNullOrWhiteSpace(searchTerm))
                query = query.Where(r => r.repair_refno.Contains(searchTerm) || r.vehicle_no.Contains(searchTerm));
            // Ordering by id descending gives every page a fixed order.
            return query.OrderByDescending(r => r.id);
        }

        /// <summary>The inspections that the repairs of the trip were made from.</summary>
        public async Task<List<inspectionList_repair>> GetInspectionByTripIdAsync(int tripId)
        {
            // Not run here: this query becomes a subquery of the one below, so the matching takes
            // one database round trip. A repair's inspection_id is compared with the inspection's
            // inspection_id column, which is returned as inspection_refid, while the inspection's
            // own key is returned as inspection_id.
            var inspectionIds = _context.Repairs.Where(r => r.trip_id == tripId).Select(r => r.inspection_id);
            return await _context.Inspections.AsNoTracking()
                .Where(i => inspectionIds.Contains(i.inspection_id))
                .OrderBy(i => i.id)
                .Select(i => new inspectionList_repair
                {
                    inspection_id = i.id,
                    inspection_refid = i.inspection_id,
                    vehicle_no = i.vehicle_no,
                    status = i.status,
                    addinfo_minorcount = i.addinfo_minorcount,
                    addinfo_majorcount = i.addinfo_majorcount,
                    created_at = i.created_at,
                    inspection_end_at = i.inspection_end_at
                }).ToListAsync();
        }

        /// <summary>
        /// Stores a breakdown reason for a trip at once; unlike repairs and invoices, it writes no
        /// log row.
        /// </summary>
        public async Task<Breakdown_Reason> Createbreakdown(Breakdown_Create request)
        {
            var breakdown = new Breakdown_Reason
            {
                trip_id = request.trip_id,
                reason = request.reason,
                description = request.description,
                latitude = request.latitude,
                longitude = request.longitude,
                created_by = request.created_by,
                created_at = DateTime.UtcNow
            };
            _context.Breakdown_Reasons.Add(breakdown);
            await _context.SaveChangesAsync();
            return breakdown;
        }

        /// <summary>The latest breakdown reason of the trip; null when it has none.</summary>
        public async Task<Breakdown_Reason> Getbreakdown(int tripid)
        {
            // Highest id first, so a trip with several reasons yields the one added last.
            return await _context.Breakdown_Reasons.AsNoTracking().Where(b => b.trip_id == tripid).OrderByDescending(b => b.id).FirstOrDefaultAsync();
        }
    }
}
