using DataLayer.Data;
using DataLayer.Models.Equipment;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Repository
{
    /// <summary>Finds who is told about an own driver's inspection: the employee who ran it and that employee's supervisors.</summary>
    public class Inspection_Notifier
    {
        private readonly Child_dbcontext _context;

        public Inspection_Notifier(Child_dbcontext context)
        {
            _context = context;
        }

        /// <summary>The employee of the inspection query.inspRefId names; null when there is none.</summary>
        public async Task<Employee> GetEmployee(equipment_Query query)
        {
            return await (from inspection in _context.InspectionMasters
                          join employee in _context.Employees on inspection.user_id equals employee.id
                          where inspection.inspection_id == query.inspRefId
                          select employee).AsNoTracking().FirstOrDefaultAsync();
        }

        /// <summary>The employee whose UserName is query.UserName; null when there is none.</summary>
        public async Task<Employee> GetSupervisor(equipment_Query query)
        {
            return await _context.Employees.AsNoTracking().FirstOrDefaultAsync(e => e.UserName == query.UserName);
        }
    }
}
