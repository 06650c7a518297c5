/*
 * Exercises the notification paths of the running application end to end. One HTTP post to
 * NotifyUser must reach the same user over a raw WebSocket and over the SignalR trip hub, and a
 * push call must appear among the messages the FirebaseUrl endpoint recorded. Trip changes must be
 * mirrored to a per-domain live feed, and the driver's phone number must be masked by domain.
 * Services come from a fixture scope or are reached over HTTP at the fixture's BaseUrl, and the
 * domain strings "listed" and "unlisted" select which behaviour the services apply.
 */
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.SignalR.Client;
using BusinessRepository.IServices.INotification;
using BusinessRepository.IServices.ITrip_Details;
using BusinessRepository.Services.Auth;
using DataLayer.DBContext;
using DataLayer.Models.Child.Driver;
using DataLayer.Models.Child.Trip;
using DataLayer.Models.Master.Super_admin;
using DataLayer.Models.Request.Trip;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>
    /// Classes in the xUnit collection "app" share one AppFixture and are not run in parallel with
    /// each other, so they all work against one started application and database.
    /// </summary>
    [Collection("app")]
    public class NotificationTests
    {
        private readonly AppFixture app;

        public NotificationTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task NotifyUser_reaches_the_user_on_the_websocket_and_on_the_hub()
        {
            using var socket = new ClientWebSocket();
            // Replacing "http" with "ws" also turns an https base URL into wss, and userId=7 in
            // the query string must match the userId in the post below for the socket to receive
            // it.
            await socket.ConnectAsync(new Uri(app.BaseUrl.Replace("http", "ws") + "/ws?userId=7"), CancellationToken.None);
            // The hub connection authenticates with a token for super_admin_id 7, which is the
            // same user 7 the post targets, so the hub and the socket should both receive it.
            await using var hub = new HubConnectionBuilder()
                .WithUrl(app.BaseUrl + "/hubs/trip", o => o.AccessTokenProvider = () => Task.FromResult(new AuthUtils().GenerateJwtToken(new superadmins { super_admin_id = 7, name = "user7", role = "Driver" })))
                .Build();
            var onHub = new TaskCompletionSource<string>();
            // TrySetResult records only the first message, and a second delivery does not throw.
            hub.On<string>("ReceiveNotification", m => onHub.TrySetResult(m));
            await hub.StartAsync();
            // Gives the server a moment to register both connections before the post is sent.
            await Task.Delay(200);

            using var http = new HttpClient();
            var answer = await http.PostAsync(app.BaseUrl + "/api/INotificationService/NotifyUser",
                new StringContent("{\"userId\": \"7\", \"message\": \"trip 12 started\"}", Encoding.UTF8, "application/json"));
            // One receive reads a single frame into a 256-byte buffer, which is large enough for
            // this short message, and the token cancels it after 5 seconds so a missing message
            // fails the test instead of hanging it.
            var buffer = new byte[256];
            var onSocket = await socket.ReceiveAsync(buffer, new CancellationTokenSource(5000).Token);

            Assert.True(answer.IsSuccessStatusCode);
            Assert.Equal("trip 12 started", Encoding.UTF8.GetString(buffer, 0, onSocket.Count));
            Assert.Equal("trip 12 started", await onHub.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public async Task Push_notification_is_posted_to_the_push_url()
        {
            using var scope = app.Scope();

            // Sends to device token "device-42" with platform "android". The recorded message is
            // then looked up by that token.
            await app.Get<INotificationService>(scope).SendNotificationAsync("device-42", "Trip 12", "Your load is ready", "android");

            using var http = new HttpClient();
            // The endpoint answers the GET with every message posted to it as a JSON array, and
            // Single selects this test's message by its "to" field. It throws if there are none or
            // several.
            var sent = JsonNode.Parse(await http.GetStringAsync(app.FirebaseUrl + "/fcm/send")).AsArray().Single(m => (string)m["to"] == "device-42");
            Assert.Equal("Trip 12", (string)sent["notification"]["title"]);
            Assert.Equal("Your load is ready", (string)sent["notification"]["body"]);
        }

        [Fact]
        public async Task Updated_trip_goes_to_the_live_feed_only_for_a_listed_domain()
        {
            int customer;
            // The branch is saved first so that its generated Id can be used as the customer's
            // Branchcode, and the live feed is expected under that branch's code, BR-N.
            using (var db = new DBContext())
            {
                var branch = new BranchMaster { Code = "BR-N" };
                db.BranchMaster.Add(branch);
                await db.SaveChangesAsync();
                var c = new Customer { Customername = "Feed Foods", Branchcode = branch.Id };
                db.Customer.Add(c);
                await db.SaveChangesAsync();
                customer = c.Customerid;
            }
            using var scope = app.Scope();
            var service = app.Get<ITrip_Service>(scope);
            // Creates a trip for the seeded customer under the given domain and then changes its
            // drop location, so each domain sees a create and an update.
            async Task Update(string domain)
            {
                var trip = await service.CreateTrip(new TripCreate_Request { Customerid = customer, Startlocation = "Depot", Droplocation = "Store 9" }, domain);
                await service.UpdateTripAsync(new Trip_UpdateRequest { Tripid = trip.Tripid, Droplocation = "Store 10" }, domain);
            }

            await Update("listed");
            await Update("unlisted");
            // This trip has no customer, so it has no branch. Its update must still return a
            // result, and exactly two snapshot rows are expected for it after one create and one
            // update.
            var alone = await service.CreateTrip(new TripCreate_Request { Startlocation = "Depot" }, "listed");
            Assert.NotNull(await service.UpdateTripAsync(new Trip_UpdateRequest { Tripid = alone.Tripid, Droplocation = "Store 11" }, "listed"));
            using (var db = new DBContext())
                Assert.Equal(2, db.TripSnap.Count(s => s.Tripid == alone.Tripid));

            using var http = new HttpClient();
            var branchNode = JsonNode.Parse(await http.GetStringAsync(app.FirebaseUrl + "/listed/BR-N.json"));
            Assert.Equal("Trip_Created", (string)branchNode["Db_Notify"]);
            // Only the listed domain's customer trip falls under BR-N, so the Create node must
            // hold exactly one child, and its TripStatus must be "Create".
            Assert.Equal("Create", (string)Assert.Single(branchNode["Create"].AsObject()).Value["TripStatus"]);
            // The text "null" is the answer for a path with no data, so the unlisted domain must
            // have written nothing to the feed.
            Assert.Equal("null", await http.GetStringAsync(app.FirebaseUrl + "/unlisted.json"));
        }

        [Fact]
        public async Task Trip_without_a_driver_is_started_ended_and_paused_on_a_listed_domain()
        {
            using var scope = app.Scope();
            var service = app.Get<ITrip_Service>(scope);
            // The trip has no driver, so start, end and continuetrip must each complete without
            // throwing, and start and end must also return a result.
            var trip = await service.CreateTrip(new TripCreate_Request { Startlocation = "Depot" }, "listed");

            Assert.NotNull(await service.UpdateVehicleStart(new Trip_StartEnd { Tripid = trip.Tripid }, "listed"));
            Assert.NotNull(await service.UpdateVehicleEnd(new Trip_Enddate { Tripid = trip.Tripid }, "listed"));
            await service.continuetrip(trip.Tripid, "listed");
        }

        [Fact]
        public async Task Drivers_number_is_listed_in_full_only_to_a_listed_domain()
        {
            using var scope = app.Scope();
            var service = app.Get<ITrip_Service>(scope);
            async Task<string> Listed(string domain)
            {
                // Creates a trip with a driver number under the domain and returns that number as
                // GetTripall lists it.
                var trip = await service.CreateTrip(new TripCreate_Request { Driverphno = "+91 98765 43210", Startlocation = "Depot" }, domain);
                return (await service.GetTripall(domain)).Single(t => t.Tripid == trip.Tripid).Driverphno;
            }

            Assert.Equal("+91 98765 43210", await Listed("listed"));
            // Under "unlisted" every digit except the last four becomes '*', and spaces and '+'
            // are kept, so "+91 98765 43210" becomes "+** ***** *3210".
            Assert.Equal("+** ***** *3210", await Listed("unlisted"));
        }
    }
}
