/*
 * Drives repair jobs for the company domain "acme" through the repair, repair-component and
 * invoice services resolved from a fixture scope. The tests cover creation, edits, status and
 * completion with the ordered log, search paging, completion decided by component status,
 * breakdowns and inspections found by trip, and the manager's service view and the invoice list.
 * One test writes inspection rows straight into the company database from
 * DatabaseConnectionService so that repairs can reference them. Vehicle numbers, user ids and trip
 * ids are distinct per test, so searches over the shared database match only the rows that test
 * created.
 */
using BusinessRepository.IServices.IInvoice;
using BusinessRepository.IServices.IRepair;
using BusinessRepository.Services.Data;
using DataLayer.Models.Child.Inspection;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Repair;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>The repair job through the services as the started program resolves them, then its rules.</summary>
    [Collection("app")]
    public class RepairTests
    {
        private readonly AppFixture app;

        public RepairTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task Repair_is_created_changed_completed_and_found_with_its_log()
        {
            using var scope = app.Scope();
            var service = app.Get<IRepair_service>(scope);
            var repair = await service.CreateRepair(new Repair_Create { vehicle_no = "KA-R18-1", user_id = 11, created_by = "sam" }, "acme");
            var other = await service.CreateRepair(new Repair_Create { vehicle_no = "KA-R18-2", user_id = 11 }, "acme");

            await service.UpdateRepairAsync(new Repair_UpdateRequest { id = repair.id, description = "Brakes squeal" }, "acme");
            await service.UpdateRepairStatus(new Repair_Status { id = repair.id, status = 2 }, "acme");
            await service.UpdateCompleteAsync(new SummaryRepair { repair_id = repair.id, summary = "Pads replaced" }, "acme");
            var read = await service.GetRepairById(repair.id, "acme");
            // The search returns a page of matches together with the total count, and the second
            // repair's vehicle number must match only that repair.
            var (found, total) = await service.GetRepairAsync(new CompanyRequest { SearchTerm = "KA-R18-2" }, "acme");

            Assert.NotEqual(repair.repair_refno, other.repair_refno);
            Assert.Equal(("Brakes squeal", 3), (read.description, read.status));
            Assert.Equal(new[] { "Created", "Updated", "Status changed", "Completed: Pads replaced" }, read.logs.Select(l => l.action));
            Assert.True(await service.CheckCompleteStatus(repair.id, "acme"));
            Assert.Equal(other.id, Assert.Single(found).id);
            Assert.Equal(1, total);
        }

        [Fact]
        public async Task Repair_is_complete_once_all_its_components_are_and_unknown_ids_answer_null_or_false()
        {
            using var scope = app.Scope();
            var service = app.Get<IRepair_service>(scope);
            var components = app.Get<IRepairComponent_Service>(scope);
            var repair = await service.CreateRepair(new Repair_Create { vehicle_no = "KA-R18-3", user_id = 12 }, "acme");
            var bare = await service.CheckCompleteStatus(repair.id, "acme");
            var pad = await components.CreateRepairComponent(new RepairComponents_Create { component_name = "Pad", quantity = 1, unit_price = 5m }, repair.id, "acme");
            var disc = await components.CreateRepairComponent(new RepairComponents_Create { component_name = "Disc", quantity = 1, unit_price = 9m }, repair.id, "acme");
            await components.UpdateRepairComponentAsync(new RepairComponent_Update { id = pad.id, status = 3 }, "acme");
            var half = await service.CheckCompleteStatus(repair.id, "acme");
            await components.UpdateRepairComponentAsync(new RepairComponent_Update { id = disc.id, status = 3 }, "acme");

            Assert.False(bare);
            Assert.False(half);
            Assert.True(await service.CheckCompleteStatus(repair.id, "acme"));
            Assert.False(await service.CheckCompleteStatus(-1, "acme"));
            Assert.Null(await service.GetRepairById(-1, "acme"));
            Assert.Null(await service.UpdateRepairStatus(new Repair_Status { id = -1, status = 2 }, "acme"));
        }

        [Fact]
        public async Task Trip_gives_its_latest_breakdown_and_the_inspections_its_repairs_came_from()
        {
            // Inspection rows are inserted through the company context, and the using block
            // disposes it before the service reads them through its own context.
            using (var db = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme"))
            {
                db.Inspections.AddRange(new Inspection_Creation { inspection_id = "INSP-R18-A" }, new Inspection_Creation { inspection_id = "INSP-R18-B" });
                await db.SaveChangesAsync();
            }
            using var scope = app.Scope();
            var service = app.Get<IRepair_service>(scope);
            // Each repair ties an inspection to a trip, and this tie is what
            // GetInspectionByTripIdAsync follows.
            await service.CreateRepair(new Repair_Create { inspection_id = "INSP-R18-A", trip_id = 1807 }, "acme");
            await service.CreateRepair(new Repair_Create { inspection_id = "INSP-R18-B", trip_id = 1808 }, "acme");
            await service.Createbreakdown(new Breakdown_Create { trip_id = 1807, reason = "Overheating" }, "acme");
            await service.Createbreakdown(new Breakdown_Create { trip_id = 1807, reason = "Flat tyre" }, "acme");

            // Trip 1807 has two breakdowns, and the one added later must be returned. Trip 1809
            // has none, so the answer is null.
            Assert.Equal("Flat tyre", (await service.Getbreakdown(1807, "acme")).reason);
            Assert.Null(await service.Getbreakdown(1809, "acme"));
            // Only the repair on trip 1807 references INSP-R18-A, so exactly one inspection comes
            // back for that trip.
            Assert.Equal("INSP-R18-A", Assert.Single(await service.GetInspectionByTripIdAsync(1807, "acme")).inspection_refid);
        }

        [Fact]
        public async Task Service_view_holds_the_managers_repairs_of_the_status_and_the_invoice_list_names_each_invoice()
        {
            using var scope = app.Scope();
            var service = app.Get<IRepair_service>(scope);
            // All three repairs share a vehicle number, two belong to user 1810 and one to user
            // 1811, and only the started one is moved to status 2 and invoiced.
            var open = await service.CreateRepair(new Repair_Create { vehicle_no = "KA-R18-6", user_id = 1810 }, "acme");
            var started = await service.CreateRepair(new Repair_Create { vehicle_no = "KA-R18-6", user_id = 1810 }, "acme");
            await service.CreateRepair(new Repair_Create { vehicle_no = "KA-R18-6", user_id = 1811 }, "acme");
            await service.UpdateRepairStatus(new Repair_Status { id = started.id, status = 2 }, "acme");
            var invoice = await app.Get<IInvoice_Service>(scope).CreateInvoice(new Invoice_Create { repair_id = started.id, user_id = 1810, total_amount = 40m }, "acme");

            // Filtering by both user 1810 and status 2 must leave only the started repair.
            var (mine, count) = await service.GetRepairserviceAsync(new CompanyRequestservice { user_id = 1810, status = 2 }, "acme");
            // The invoice list, searched by vehicle number, carries the invoice id on the billed
            // repair and null on the repair that has no invoice.
            var (billed, _) = await service.GetRepairinvoiceAsync(new CompanyRequest { SearchTerm = "KA-R18-6" }, "acme");

            Assert.Equal(started.id, Assert.Single(mine).id);
            Assert.Equal(1, count);
            Assert.Equal(invoice.id, billed.Single(r => r.id == started.id).invoice_id);
            Assert.Null(billed.Single(r => r.id == open.id).invoice_id);
        }
    }
}
