/*
 * Declares the tutorial contract without a domain name: create, read by request or id, update,
 * status change, delete, and a paged listing that returns rows with a total count.
 */
using DataLayer.Models.Master.Tutorial;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Tutorial;

namespace BusinessRepository.IServices.ITutorial
{
    public interface ITutorial_Service
    {
        Task<tutorial> CreateTutorialAsync(Tutorial_Request tutorialRequest);
        Task<IEnumerable<tutorial>> GetTutorial();
        Task<tutorial> GetByTutorialId(TutorialId tutorialId);
        Task<tutorial> UpdateTutorialAsync(Tutorial_Update tutorial_Update);
        /// <summary>
        /// Status updates and deletes report only a bool.
        /// </summary>
        Task<bool> UpdateTutorialStatus(Update_Status update_Status);
        Task<bool> DeleteTutorialAsync(int id);
        Task<tutorial> GetByTutorialIdNormal(int id);
        Task<(List<tutorial> items, int totalCount)> GettutorialAsync(CompanyRequest queryParameters);
    }
}
