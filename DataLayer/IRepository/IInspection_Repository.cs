using DataLayer.Models.Master.Inspection_Driver;
using DataLayer.Models.Request.Checklist;

namespace DataLayer.IRepository
{
    public interface IInspection_Repository
    {
        Task<object> Get();
        Task<Inspection_Master> GetInspectionchheckId(string insp_id);
        Task<bool> UpdateOverallCommentAsync(string inspectionRefId, string newComment);
        Task<Inspection_Master> GetInspectionstatus(Inspection_Start inspection_Start);
    }
}
