/*
 * Runs checks against the started host that AppFixture exposes. They cover raw HTTP calls to the
 * service endpoint, a WebSocket push, a SignalR hub message, token checks for disabled companies,
 * and several driver, trip, inspection and subscription services resolved from a scope. Each test
 * either seeds rows through a directly opened context or creates them with service calls, then
 * reads back through the same services or a fresh context. Tests in the "app" collection share one
 * fixture and its stores, so rows one test writes stay visible to the others. Exact counts only
 * hold while no other matching rows exist.
 */
using System.Net.WebSockets;
using System.Text;
using Microsoft.AspNetCore.SignalR.Client;
using BusinessRepository.IServices.IChecklist;
using BusinessRepository.IServices.IInspection_Driver;
using BusinessRepository.IServices.ISubscription_Plan;
using BusinessRepository.IServices.ITrip_Driver;
using BusinessRepository.Services.Auth;
using BusinessRepository.Services.Data;
using BusinessRepository.Services.Notification;
using DataLayer.Models.Child.Inspection;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Master.Inspection_Driver;
using DataLayer.Models.Master.Super_admin;
using DataLayer.Models.Master.Trip_Driver;
using DataLayer.Models.Request.Checklist;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Subscription_PlanReq;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, and the AppFixture passed to the
    /// constructor is the collection's shared fixture.
    /// </summary>
    [Collection("app")]
    public class HostAndDriverTests
    {
        private readonly AppFixture app;

        public HostAndDriverTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task Service_method_is_called_over_http_and_answers_json()
        {
            // A plain HttpClient posts to app.BaseUrl, so the request goes through the host's
            // routing rather than to a resolved service.
            using var http = new HttpClient();
            // The route names an interface and a method, and the JSON body supplies the id
            // argument. For id 987654 the response body is expected to be the JSON literal null
            // with a success status, not an error.
            var answer = await http.PostAsync(app.BaseUrl + "/api/ITutorial_Service/GetByTutorialIdNormal",
                new StringContent("{\"id\": 987654}", Encoding.UTF8, "application/json"));
            // An interface name with no service behind it is expected to produce 404.
            var missing = await http.PostAsync(app.BaseUrl + "/api/INoSuch_Service/Get", new StringContent("{}", Encoding.UTF8, "application/json"));

            Assert.True(answer.IsSuccessStatusCode);
            Assert.Equal("null", await answer.Content.ReadAsStringAsync());
            Assert.Equal(404, (int)missing.StatusCode);
        }

        [Fact]
        public async Task Message_reaches_the_user_connected_over_the_websocket()
        {
            using var client = new ClientWebSocket();
            // Replace turns the base URL's http scheme into ws (https into wss). The userId query
            // value is the key the handler later sends to.
            await client.ConnectAsync(new Uri(app.BaseUrl.Replace("http", "ws") + "/ws?userId=driver-7"), CancellationToken.None);
            // The delay gives the server time to register the socket under driver-7 before a
            // message is sent to that id.
            await Task.Delay(200);

            // The handler is resolved from the host's root provider rather than from a test scope.
            await app.App.Services.GetRequiredService<WebSocketHandler>().SendMessageAsync("driver-7", "Trip 12 assigned");
            // The 256-byte buffer holds the 16-byte message "Trip 12 assigned" in one receive; a
            // longer message would need further ReceiveAsync calls.
            var buffer = new byte[256];
            // The token source cancels after 5000 ms, so a message that never arrives fails the
            // test instead of hanging it.
            var received = await client.ReceiveAsync(buffer, new CancellationTokenSource(5000).Token);

            // Only received.Count bytes are decoded, since the rest of the buffer still holds
            // zeros.
            Assert.Equal("Trip 12 assigned", Encoding.UTF8.GetString(buffer, 0, received.Count));
        }

        [Fact]
        public async Task Own_driver_trip_is_listed_by_the_mobile_procedure()
        {
            // The scope is disposed at the end of the test, releasing what app.Get resolved from
            // it.
            using var scope = app.Scope();
            var service = app.Get<ITrip_OwnDriver>(scope);
            // The trip is created for driver 5150, and the mobile listing below must use that same
            // driver id.
            var trip = await service.CreateTripDriver(new Trip_CreatedOwn { Trip_No = "OWN-1", Driverid = 5150, Startlocation = "Yard", Droplocation = "Port", TripStatus = "Pending" });

            // The call returns both the rows and a count. With only this trip for driver 5150, the
            // count is 1 and the single row's Tripid equals the created Id.
            var (trips, count) = await service.GetTripallmobile(5150);

            Assert.Equal(trip.Id, Assert.Single(trips).Tripid);
            Assert.Equal(1, count);
        }

        [Fact]
        public async Task Subscription_plan_is_created_with_its_price()
        {
            using var scope = app.Scope();
            var service = app.Get<ISubscriptionplan_Service>(scope);
            // Three plans are created, the third is deleted, and the remaining two are paged one
            // per page.
            var plan = await service.CreateSubPricePlan(new Subscription_Create { Subname = "Fleet 10", Clientcode = "F10", Amount = 49m, Tripcount = 10 });

            // The plan is read back right after creation, so the name check does not depend on the
            // later inserts.
            var read = await service.GetByPlanIdNormal(plan.Subid);
            await service.CreateSubPricePlan(new Subscription_Create { Subname = "Fleet 20", Clientcode = "F20", Amount = 89m, Tripcount = 20 });
            var dropped = await service.CreateSubPricePlan(new Subscription_Create { Subname = "Fleet 30", Clientcode = "F30", Amount = 129m, Tripcount = 30 });
            await service.DeletePricingPlanAsync(dropped.Subid);
            // With two plans left and PageSize 1, page 2 holds one row while total still reports
            // 2, because the count ignores paging. The test expects that row to be the first plan
            // created, so newer plans come first, and only if no other plans exist.
            var (page, total) = await service.GetAllDriverVehicleAsync(new CompanyRequest { PageNumber = 2, PageSize = 1 });

            Assert.Equal("Fleet 10", read.Subname);
            Assert.Equal(plan.Subid, Assert.Single(page).Subscriptionid);
            Assert.Equal(2, total);
        }

        [Fact]
        public async Task Inspections_are_listed_by_status()
        {
            // Rows are seeded through a company context for "acme" that is saved and disposed
            // before the service reads them.
            using (var db = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme"))
            {
                // The inspection below points at user 61, which is added here in the same save.
                db.Users_.Add(new Child_User { id = 61, user_name = "Ivy" });
                db.Inspections.Add(new Inspection_Creation { inspection_id = "INS-61", user_id = 61, status = 7, vehicle_no = "VIN61" });
                await db.SaveChangesAsync();
            }
            using var scope = app.Scope();

            // Type carries the status filter. INS-61 has status 7 and is expected to be the only
            // match in "acme".
            var (items, count) = await app.Get<IChecklist_Service>(scope).GetInspectionListAsync(new CompanyRequest { Type = 7 }, "acme");

            Assert.Equal(1, count);
            Assert.Single(items);
        }
    

        [Fact]
        public async Task Sub_item_update_counts_the_inspection_from_its_checklist()
        {
            using (var db = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme"))
            {
                // ck_count holds the checklist JSON: one item with status 7, and two sub-items
                // with status 4 and 7.
                db.Inspections.Add(new Inspection_Creation { inspection_id = "INS-62", user_id = 61, ck_count = "{\"ck_carinterior\":[{\"status\":7,\"Subitems\":[{\"status\":4,\"hotspots\":[]},{\"status\":7,\"hotspots\":[]}]}]}" });
                await db.SaveChangesAsync();
            }
            using var scope = app.Scope();

            // Only inspectionRefId is set, and the service is expected to recount from the stored
            // checklist and return true.
            Assert.True(await app.Get<IChecklist_Service>(scope).UpdateSubItemDetailsAsync(new SubItemUpdateDto { inspectionRefId = "INS-62" }, "acme"));

            // A fresh context reads the saved counts instead of any entity the service tracked.
            using var read = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme");
            var inspection = read.Inspections.Single(i => i.inspection_id == "INS-62");
            // The expected counts: status 4 appears once, giving no_issues_count 1. Status 7
            // appears twice (the item and one sub-item), giving na_count 2.
            Assert.Equal(1, inspection.no_issues_count);
            Assert.Equal(2, inspection.na_count);
        }

        [Fact]
        public async Task Own_driver_inspection_comment_is_updated_and_an_unknown_one_is_refused()
        {
            using (var db = await new DatabaseConnectionService().CreateCompanyDbContextAsync("acme"))
            {
                // The own-driver flow uses InspectionMasters, a separate set from the Inspections
                // the checklist tests write.
                db.InspectionMasters.Add(new Inspection_Master { inspection_id = "OWN-INS-1", user_id = 5150, status = 1 });
                await db.SaveChangesAsync();
            }
            using var scope = app.Scope();
            var service = app.Get<IInspection_OwnDriver>(scope);

            // An existing id returns true, and an unknown id returns false instead of throwing.
            Assert.True(await service.UpdateOverallCommentAsync("OWN-INS-1", "Left mirror cracked"));
            Assert.False(await service.UpdateOverallCommentAsync("OWN-INS-404", "none"));
            // Reading back through the service confirms the comment was stored, not only reported
            // as updated.
            Assert.Equal("Left mirror cracked", (await service.GetInspectionchheckId("OWN-INS-1")).overall_comment);
        }
    

        [Fact]
        public async Task Token_of_a_disabled_company_is_refused_with_or_without_its_scheme_and_an_active_or_unknown_one_passes()
        {
            // The generated company ids are captured after SaveChanges assigns them, for use as
            // token ids below.
            int disabled, active;
            using (var db = new DataContext())
            {
                var company = new company { CompanyName = "Closed Ltd", DomainName = "closed", Status = false };
                var open = new company { CompanyName = "Open Ltd", DomainName = "open", Status = true };
                db.Companies.AddRange(company, open);
                await db.SaveChangesAsync();
                disabled = company.Id;
                active = open.Id;
            }
            var auth = new AuthUtils();
            using var http = new HttpClient();

            // Builds a POST to the same endpoint as the first test. By default the header is
            // "Bearer " plus a fresh JWT whose super_admin_id is the given company id; a passed
            // token replaces the JWT.
            async Task<HttpResponseMessage> Call(int id, string scheme = "Bearer ", string token = null)
            {
                var request = new HttpRequestMessage(HttpMethod.Post, app.BaseUrl + "/api/ITutorial_Service/GetByTutorialIdNormal") { Content = new StringContent("{\"id\": 987654}", Encoding.UTF8, "application/json") };
                request.Headers.TryAddWithoutValidation("Authorization", scheme + (token ?? auth.GenerateJwtToken(new superadmins { super_admin_id = id, name = "root", role = "SuperAdmin" })));
                return await http.SendAsync(request);
            }

            // A disabled company's token gets 401, with the refusal text as the body.
            var refused = await Call(disabled);
            Assert.Equal(401, (int)refused.StatusCode);
            Assert.Equal("Account Disabled, Contact Admin...", await refused.Content.ReadAsStringAsync());
            // An empty scheme sends the bare JWT, and it is still refused, so the check does not
            // depend on the Bearer prefix.
            Assert.Equal(401, (int)(await Call(disabled, "")).StatusCode);
            Assert.Equal("null", await (await Call(active)).Content.ReadAsStringAsync());
            // An id with no company row is expected to pass, so only a company found with Status
            // false is refused.
            Assert.True((await Call(987654)).IsSuccessStatusCode);
            // A Basic header carries no JWT and is expected to pass the company check.
            Assert.True((await Call(0, "Basic ", "cGlhOnNlY3JldA==")).IsSuccessStatusCode);
        }
    

        [Fact]
        public async Task Hub_notification_reaches_the_signed_in_user()
        {
            var auth = new AuthUtils();
            // Each connection sends its own JWT through AccessTokenProvider, and the two tokens
            // carry different super_admin_id values.
            HubConnection Connect(int id) => new HubConnectionBuilder()
                .WithUrl(app.BaseUrl + "/hubs/trip", o => o.AccessTokenProvider = () => Task.FromResult(auth.GenerateJwtToken(new superadmins { super_admin_id = id, name = "user" + id, role = "Driver" })))
                .Build();
            await using var dispatcher = Connect(880001);
            await using var driver = Connect(880002);
            var received = new TaskCompletionSource<string>();
            // The handler is registered before StartAsync so an early message is not missed.
            // TrySetResult ignores any repeat delivery.
            driver.On<string>("ReceiveNotification", m => received.TrySetResult(m));
            await dispatcher.StartAsync();
            await driver.StartAsync();

            // The target is the driver's id as a string, matching the super_admin_id in the
            // driver's token.
            await dispatcher.InvokeAsync("SendNotification", "880002", "Trip 14 assigned");

            // WaitAsync fails the test after 5 seconds if no notification arrives.
            Assert.Equal("Trip 14 assigned", await received.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }
    }
}
