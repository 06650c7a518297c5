/*
 * Reads and updates Inspection_Master rows through an injected Child_dbcontext; lookups and
 * updates are keyed by the inspection_id string rather than the numeric id. Reads run without
 * tracking, while updates load with tracking and save immediately.
 */
using DataLayer.Data;
using DataLayer.IRepository;
using DataLayer.Models.Master.Inspection_Driver;
using DataLayer.Models.Request.Checklist;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.RepositoryFlow
{
    /// <summary>Own-driver inspection records (Inspection_Master).</summary>
    public class Inspection_Repository : IInspection_Repository
    {
        private readonly Child_dbcontext _context;

        public Inspection_Repository(Child_dbcontext context)
        {
            _context = context;
        }

        /// <summary>All inspection records, oldest first.</summary>
        public async Task<object> Get()
        {
            // Loads the whole table, with no filter or paging.
            return await _context.InspectionMasters.AsNoTracking().OrderBy(x => x.id).ToListAsync();
        }

        public async Task<Inspection_Master> GetInspectionchheckId(string insp_id)
        {
            // Null when no row has this inspection_id.
            return await _context.InspectionMasters.AsNoTracking().FirstOrDefaultAsync(x => x.inspection_id == insp_id);
        }

        /// <summary>False when there is no such inspection.</summary>
        public async Task<bool> UpdateOverallCommentAsync(string inspectionRefId, string newComment)
        {
            var inspection = await _context.InspectionMasters.FirstOrDefaultAsync(x => x.inspection_id == inspectionRefId);
            if (inspection == null) return false;
            // The new comment replaces the old one as given, including null or empty.
            inspection.overall_comment = newComment;
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>Sets the status (status 5 also stamps the end time); null when there is no such inspection.</summary>
        public async Task<Inspection_Master> GetInspectionstatus(Inspection_Start inspection_Start)
        {
            var inspection = await _context.InspectionMasters.FirstOrDefaultAsync(x => x.inspection_id == inspection_Start.inspection_id);
            if (inspection == null) return null;
            inspection.status = inspection_Start.status;
            // modified_by is overwritten even when the request's value is null.
            inspection.modified_by = inspection_Start.modified_by;
            inspection.modified_at = DateTime.Now;
            // The end time equals modified_at exactly; any other status leaves an earlier end time
            // unchanged.
            if (inspection_Start.status == 5)
                inspection.inspection_end_at = inspection.modified_at;
            await _context.SaveChangesAsync();
            return inspection;
        }
    }
}
