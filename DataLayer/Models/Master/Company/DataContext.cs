using DataLayer.Data;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Master.Company
{
    public partial class DataContext : DbContext
    {
        public virtual DbSet<company> Companies { get; set; }
        public virtual DbSet<DataLayer.Models.Master.Course_Admin.Courseadmin> Courseadmins { get; set; }
        public virtual DbSet<DataLayer.Models.Master.Course_Admin.Course_Creation> Courses { get; set; }
        public virtual DbSet<DataLayer.Models.Master.Course_Admin.Course_Category> Coursecategories { get; set; }
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlServer(DbSettings.ConnectionString);
        }
    }
}
