/*
 * Checks a tutorial update addressed by its guid through the tutorial service, and fleet-user
 * creation posted as multipart form data to the running application. For a new user, it checks
 * where the saved profile photo lands under the web root, and that oversized or non-image files
 * are refused with a message.
 */
using BusinessRepository.IServices.ITutorial;
using DataLayer.Context;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Request.User;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace BusinessRepository.Tests
{
    [Collection("app")]
    public class SlipsTests
    {
        private readonly AppFixture app;

        public SlipsTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task Tutorial_update_changes_the_tutorial_its_guid_names_and_an_unknown_guid_gives_null()
        {
            using var scope = app.Scope();
            var service = app.Get<ITutorial_Service>(scope);
            var created = await service.CreateTutorialAsync(new Tutorial_Request { title = "Mirrors", Status = "Active" });

            var updated = await service.UpdateTutorialAsync(new Tutorial_Update { tutorialGuid = created.tutorialGuid, title = "Mirrors and blind spots", Status = "Active" });

            Assert.Equal(created.tutorialId, updated.tutorialId);
            Assert.Equal("Mirrors and blind spots", (await service.GetByTutorialId(new TutorialId { tutorial_guid = created.tutorialGuid })).title);
            Assert.Null(await service.UpdateTutorialAsync(new Tutorial_Update { tutorialGuid = Guid.NewGuid().ToString(), title = "None" }));
        }

        [Fact]
        public async Task Fleet_user_is_created_over_http_with_its_photo_and_a_photo_over_500_kb_is_refused()
        {
            using var http = new HttpClient();
            // Posts the request as JSON in the "userResponse" field, the domain, and a zero-filled
            // file of the given size bound as userResponse.Photo.File. The response body is parsed
            // as JSON whatever the status code is.
            async Task<JObject> Create(string email, string phone, int size, string file = "me.png")
            {
                var request = new Service_Request { name = "Pia", Email = email, PhoneNumber = phone, Password = "Secret#123", RoleName = Enumerable.Constant.ServiceManager };
                var form = new MultipartFormDataContent
                {
                    { new StringContent(JsonConvert.SerializeObject(request)), "userResponse" },
                    { new StringContent("acme"), "domainname" },
                    { new ByteArrayContent(new byte[size]), "userResponse.Photo.File", file }
                };
                var answer = await http.PostAsync(app.BaseUrl + "/api/IUser_Management/Createfleet", form);
                return JObject.Parse(await answer.Content.ReadAsStringAsync());
            }

            // Each call uses its own email and phone number, so a refusal can only come from the
            // photo. 600 × 1024 = 614,400 bytes, which is above 500 × 1024, and me.html fails the
            // type check.
            var created = await Create("pia@mail.test", "555-0707", 1000);
            var other = await Create("pio@mail.test", "555-0909", 2000);
            var refused = await Create("pat@mail.test", "555-0808", 600 * 1024);
            var page = await Create("pam@mail.test", "555-0910", 1000, "me.html");

            using var db = new UserDbContext();
            // The stored ProfilePhoto is a web path under /Controllers/Driver/image/ that ends
            // with the uploaded file name.
            var photo = db.tbl_users.Find((int)created["id"]).ProfilePhoto;
            Assert.StartsWith("/Controllers/Driver/image/", photo);
            Assert.EndsWith("_me.png", photo);
            // The leading '/' is trimmed because Path.Combine returns a rooted second argument
            // unchanged, which would skip WebRootPath.
            Assert.Equal(1000, new FileInfo(Path.Combine(app.App.Environment.WebRootPath, photo.TrimStart('/'))).Length);
            Assert.Equal(2000, new FileInfo(Path.Combine(app.App.Environment.WebRootPath, ((string)other["ProfilePhoto"]).TrimStart('/'))).Length);
            Assert.Equal("Photo Size Must Be Under 500KB!", (string)refused["Message"]);
            Assert.Equal("Only .png, .jpg, .jpeg formats are allowed.", (string)page["Message"]);
        }
    }
}
