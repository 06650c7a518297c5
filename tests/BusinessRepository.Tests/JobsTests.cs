/*
 * Exercises services resolved from a per-test scope of the running program: tutorials, trucks,
 * mail, Stripe customers and payments, user accounts and roles, repairs with invoices and the
 * daily job, and inspection components. Most calls pass the company key "acme", so reads and
 * writes go to that company's store. Where a service needs rows it cannot create, they are written
 * first through a directly opened context, saved, and disposed before the service runs. Mail
 * checks read what was sent through app.MailTo. Several tests check a success path together with
 * the message or result of a refused call.
 */
using BusinessRepository.IServices.IEmailNotification;
using BusinessRepository.IServices.IInspection_Components;
using BusinessRepository.IServices.IInvoice;
using BusinessRepository.IServices.IRepair;
using BusinessRepository.IServices.ITruck_Details;
using BusinessRepository.IServices.ITutorial;
using BusinessRepository.IServices.IUserManagement;
using BusinessRepository.IServices.ICronJob;
using BusinessRepository.Services.IPayment;
using BusinessRepository.Services.Data;
using DataLayer;
using DataLayer.Models.Authentication.SignUp;
using DataLayer.Models.Authentication.User;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Child.Vehicle;
using DataLayer.Models.Email;
using DataLayer.Models.LMS_CommonModels;
using DataLayer.Models.Request.Invoices;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Repair;
using DataLayer.Models.Request.Subscriber;
using DataLayer.Models.Request.Truck;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Request.User;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>One short test a job, through the services as the started program resolves them.</summary>
    [Collection("app")]
    public class JobsTests
    {
        private readonly AppFixture app;

        public JobsTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task Tutorial_is_created_read_by_guid_and_listed()
        {
            using var scope = app.Scope();
            var service = app.Get<ITutorial_Service>(scope);
            // The created tutorial refers to TutorialTypeId 1, so that type row must exist first.
            // Find returns null only when no row has key 1, which keeps repeated runs from
            // inserting a duplicate key.
            using (var db = new BusinessrepoContext())
            {
                if (db.Set<tutorial_type>().Find(1) == null)
                    db.Add(new tutorial_type { tutorialTypeId = 1, name = "Video" });
                await db.SaveChangesAsync();
            }
            var created = await service.CreateTutorialAsync(new Tutorial_Request { title = "Brakes 101", Status = "Active", IsDeleted = false, TutorialTypeId = 1 });

            // The lookup uses the guid returned by creation, not a numeric id.
            var read = await service.GetByTutorialId(new TutorialId { tutorial_guid = created.tutorialGuid });
            // Other tutorials may match the keyword, so total is only checked as at least 1, and
            // the new one is checked by guid.
            var (items, total) = await service.GettutorialAsync(new CompanyRequest { Keyword = "Brakes 101" });

            Assert.Equal("Brakes 101", read.title);
            Assert.Contains(items, t => t.tutorialGuid == created.tutorialGuid);
            Assert.True(total >= 1);
        }

        [Fact]
        public async Task Truck_is_created_and_found_by_the_search_procedure()
        {
            using var scope = app.Scope();
            var service = app.Get<ITruck_Service>(scope);
            // Two vehicles share the prefix TRK-SEARCH, and both are written to the "acme" store.
            await service.CreateTruck(new CreateTruck_Details_Request { vehicle_Creations = new Vehicle_Creation { Vehicle_No = "TRK-SEARCH-1", Vehicle_Type = "Trailer", Status = true } }, "acme");

            await service.CreateTruck(new CreateTruck_Details_Request { vehicle_Creations = new Vehicle_Creation { Vehicle_No = "TRK-SEARCH-2", Vehicle_Type = "Trailer", Status = true } }, "acme");

            // The full vehicle number matches just one of the two.
            var (data, _) = await service.GetTruckAsync(new CompanyRequest { Search = "TRK-SEARCH-1", page = 1, PageSize = 10 }, "acme");
            // The prefix matches both, but PageSize 1 returns one row while total counts every
            // match: 1 row, total 2.
            var (page, total) = await service.GetTruckAsync(new CompanyRequest { Search = "TRK-SEARCH", page = 1, PageSize = 1 }, "acme");

            Assert.Single(data);
            Assert.Single(page);
            Assert.Equal(2, total);
        }

        [Fact]
        public async Task Email_arrives_at_the_smtp_stand_in_with_its_content()
        {
            using var scope = app.Scope();
            // SendEmail is called synchronously; app.MailTo then waits for the mail addressed to
            // that recipient and returns its text.
            app.Get<IEmail_Notification>(scope).SendEmail(new Message(new[] { "driver@mail.test" }, "Trip assigned", "Your trip starts at 9."));

            var mail = await app.MailTo("driver@mail.test");

            Assert.Contains("Trip assigned", mail);
            Assert.Contains("Your trip starts at 9.", mail);
            // An empty recipient array is expected to throw rather than send nothing.
            Assert.ThrowsAny<Exception>(() => app.Get<IEmail_Notification>(scope).SendEmail(new Message(new string[0], "Trip assigned", "Nobody to tell.")));
        }

        [Fact]
        public async Task Stripe_customer_comes_back_from_the_stand_in_and_no_payment_passes()
        {
            using var scope = app.Scope();
            var service = app.Get<IStripePayment_Service>(scope);

            var customer = await service.FindOrCreateCustomerAsync("payer@mail.test");
            // The task starts without await and is awaited only inside ThrowsAsync, where a
            // payment intent that was not paid is expected to fail it.
            var paying = service.SaveCustomerPayments(new PaymentCompleteRequest { email = "payer@mail.test", intentId = "pi_unpaid", plan_id = 1, amount = 10 }, "acme");

            Assert.Equal("payer@mail.test", customer.Email);
            // ThrowsAsync<Exception> passes only when the thrown type is exactly Exception, not a
            // subclass of it.
            await Assert.ThrowsAsync<Exception>(() => paying);
        }

        [Fact]
        public async Task User_gets_a_login_a_role_a_listing_and_a_deletion_mail()
        {
            using var scope = app.Scope();
            var service = app.Get<IUser_Management>(scope);

            // The Driver role constant decides which kind of account is created in the "acme"
            // store.
            var created = await service.Createfleet(new Service_Request { name = "Dan Driver", Email = "dan@mail.test", PhoneNumber = "555-0101", Password = "Secret#123", RoleName = Enumerable.Constant.Driver }, "acme");
            // The search term matches on the user's name, and the listing runs before the deletion
            // so it still sees the user.
            var (drivers, _) = await service.GetAllUsersAsync(new User_GetallId { Search = "Dan" }, "acme");
            // Deleting is expected to return true and to send the user a mail saying the account
            // was removed.
            var deleted = await service.DeleteUserAsync(created.id, "acme");

            Assert.True(created.Success);
            Assert.Contains(drivers, d => d.Email == "dan@mail.test");
            Assert.True(deleted);
            Assert.Contains("has been deleted", await app.MailTo("dan@mail.test"));
        }

        [Fact]
        public async Task Role_is_assigned_to_a_registered_user_once()
        {
            using var scope = app.Scope();
            var service = app.Get<IUser_Management>(scope);
            // Registration gets only an email here. Only the returned user id, read from the
            // response's Result.Userid, is copied into the ApplicationUser passed to the role
            // calls.
            var registered = await service.CreateUserWithTokenAsync(new Register_User { email = "rita@mail.test" });
            var user = new ApplicationUser { Id = registered.Result.Userid };

            // The same role is assigned twice, then an unknown role name is tried. The repeat and
            // the unknown role come back as messages in the result, not as exceptions.
            var first = await service.AssignRoleToUserAsync(Enumerable.Constant.ServiceManager, user);
            var again = await service.AssignRoleToUserAsync(Enumerable.Constant.ServiceManager, user);
            var unknown = await service.AssignRoleToUserAsync("Pilot", user);

            Assert.True(first.Success);
            Assert.Equal("User is already assigned to the role", again.Message);
            Assert.Equal("role is not exist", unknown.Message);
        }

        [Fact]
        public async Task Invoiced_repair_is_completed_by_the_daily_job()
        {
            int repairId;
            using (var db = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme"))
            {
                // The repair is seeded with status 2, and its generated id links the component and
                // the invoice created below.
                var repair = new Repair_System { repair_refno = "R-1", user_id = 1, vehicle_no = "VIN1", status = 2 };
                db.Repairs.Add(repair);
                await db.SaveChangesAsync();
                repairId = repair.id;
            }
            using var scope = app.Scope();
            // Component: quantity 2 at 15 each, 30 in all, matching the invoice total of 30.
            var component = await app.Get<IRepairComponent_Service>(scope).CreateRepairComponent(new RepairComponents_Create { component_name = "Brake pad", quantity = 2, unit_price = 15m }, repairId, "acme");
            var invoices = app.Get<IInvoice_Service>(scope);
            var invoice = await invoices.CreateInvoice(new Invoice_Create { repair_id = repairId, user_id = 1, total_amount = 30m }, "acme");
            // The invoice line points at the component id and the invoice id. Its total_price is
            // expected to be quantity × unit_price = 2 × 15 = 30.
            var line = await app.Get<IRepairComponent_Service>(scope).CreateInvoicerepaircomponent(new Create_Invoicerepaicomp { repair_component_id = component.id, quantity = 2, unit_price = 15m }, invoice.id, "acme");

            // The daily job runs only after the invoice and its line exist. Afterwards the invoice
            // is expected to hold one log entry and the repair to report complete.
            await app.Get<ICronJob>(scope).UpdateCartStatusDaily();

            Assert.Equal(30m, line.total_price);
            Assert.Single((await invoices.GetInvoiceById(invoice.id, "acme")).logs);
            Assert.True(await app.Get<IRepair_service>(scope).CheckCompleteStatus(repairId, "acme"));
        }
    

        [Fact]
        public async Task Invoice_status_change_is_logged_and_lists_stay_with_their_user()
        {
            using var scope = app.Scope();
            var invoices = app.Get<IInvoice_Service>(scope);
            // Two invoices share repair 900 but belong to users 901 and 902, so the listings below
            // show the filtering by user.
            var mine = await invoices.CreateInvoice(new Invoice_Create { repair_id = 900, user_id = 901, total_amount = 5m }, "acme");
            await invoices.CreateInvoice(new Invoice_Create { repair_id = 900, user_id = 902, total_amount = 7m }, "acme");

            // GetInvoicestatus writes status 2 to the first invoice and is expected to log the
            // change.
            await invoices.GetInvoicestatus(new Invoice_Status { id = mine.id, status = 2, modified_by = "clerk" }, "acme");
            // User 901 with status 2 returns only the changed invoice; the 7m invoice belongs to
            // user 902.
            var (paid, count) = await invoices.GetInvoiceuserbased(new Invoice_Paging { user_id = 901, status = 2 }, "acme");

            Assert.Equal(mine.id, Assert.Single(paid).id);
            Assert.Equal(1, count);
            // Read for its own user, the invoice carries two log entries after the status change.
            Assert.Equal(2, (await invoices.GetInvoiceuserById(mine.id, 901, "acme")).logs.Count);
            // Reading the same invoice with another user's id returns null instead of the invoice.
            Assert.Null(await invoices.GetInvoiceuserById(mine.id, 902, "acme"));
        }
    

        [Fact]
        public async Task Inspection_components_are_listed_for_their_inspection_only()
        {
            using (var db = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme"))
            {
                // The two components belong to different inspection ids, so the listing for INS-C1
                // must leave out the INS-C2 row.
                db.Inspection_Components.AddRange(
                    new Inspection_Components { inspection_refid = "INS-C1", component_name = "Tyres" },
                    new Inspection_Components { inspection_refid = "INS-C2", component_name = "Lights" });
                await db.SaveChangesAsync();
            }
            using var scope = app.Scope();

            var listed = await app.Get<IInspection_Component_Service>(scope).GetAllInspectionComponents("INS-C1", "acme");

            Assert.Equal("Tyres", Assert.Single(listed).component_name);
        }
    }
}
