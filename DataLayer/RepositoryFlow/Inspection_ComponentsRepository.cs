/*
 * Lists an inspection's component rows from the injected Child_dbcontext, read-only and ordered by
 * id.
 */
using DataLayer.Data;
using DataLayer.Models.Child.Repair;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.RepositoryFlow
{
    /// <summary>The components recorded for an inspection in a company database.</summary>
    public class Inspection_ComponentsRepository
    {
        private readonly Child_dbcontext _context;

        public Inspection_ComponentsRepository(Child_dbcontext context)
        {
            _context = context;
        }

        public async Task<IEnumerable<Inspection_Components>> GetAllInspectionComponents(string inspection_Refid)
        {
            // Matches inspection_refid exactly; no match gives an empty list, not null.
            return await _context.Inspection_Components.AsNoTracking()
                .Where(c => c.inspection_refid == inspection_Refid).OrderBy(c => c.id).ToListAsync();
        }
    }
}
