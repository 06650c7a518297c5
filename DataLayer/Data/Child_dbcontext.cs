using Microsoft.EntityFrameworkCore;

namespace DataLayer.Data
{
    /// <summary>A company's own database (inspections, checklists, invoices, repairs).</summary>
    public partial class Child_dbcontext : DbContext
    {
        public Child_dbcontext(DbContextOptions<Child_dbcontext> options) : base(options) { }

        /// <summary>A context on the configured database (DbSettings), which all companies share.</summary>
        public static Child_dbcontext Create() =>
            new Child_dbcontext(new DbContextOptionsBuilder<Child_dbcontext>().UseSqlServer(DbSettings.ConnectionString).Options);

        public virtual DbSet<DataLayer.Models.Child.Inspection.Inspection_Creation> Inspections { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Inspection.Checklistjson> Checklistjsons { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Inspection.Checklist_Defect> Defects { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Inspection.Checklist_Response> Responses { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Inspection.Reference_Log> Referencelog { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Inspection.File_Upload> FileUploads { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Inspection.Child_User> Users_ { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Invoice.Invoice_Creation> Invoices { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Invoice.Invoice_Log> Invoice_Logs { get; set; }
        public virtual DbSet<DataLayer.Models.Master.Inspection_Driver.Inspection_Master> InspectionMasters { get; set; }
        public virtual DbSet<DataLayer.Models.Equipment.Employee> Employees { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Repair.Repair_System> Repairs { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Repair.Inspection_Components> Inspection_Components { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Repair.RepairComponents> RepairComponents { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Invoice.Invoice_repaircomponents> Invoice_repaircomponents { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Repair.Repair_Logs> Repair_Logs { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Repair.Breakdown_Reason> Breakdown_Reasons { get; set; }
    }
}
