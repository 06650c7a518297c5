using DataLayer.Data;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Models.Master.Company
{
    public partial class DataContext : DbContext
    {
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlServer(DbSettings.ConnectionString);
        }
    }
}
