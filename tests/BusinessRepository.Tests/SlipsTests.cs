using BusinessRepository.IServices.ITutorial;
using DataLayer.Models.Request.Tutorial;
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
    }
}
