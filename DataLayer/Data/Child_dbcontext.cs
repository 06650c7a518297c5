using Microsoft.EntityFrameworkCore;

namespace DataLayer.Data
{
    /// <summary>A company's own database (inspections, checklists, invoices, repairs).</summary>
    public partial class Child_dbcontext : DbContext
    {
        public Child_dbcontext(DbContextOptions<Child_dbcontext> options) : base(options) { }
    }
}
