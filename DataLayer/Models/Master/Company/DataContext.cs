/*
 * Entity Framework Core context that exposes companies, course admins, courses, course categories,
 * amount types, quizzes and quiz submissions as sets. It connects to SQL Server with
 * DbSettings.ConnectionString only when no options were passed in. Its model setup makes a
 * course's Id a stored, database-computed column.
 */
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
        public virtual DbSet<DataLayer.Models.Master.Plans.Amount_Type> AmountTypes { get; set; }
        public virtual DbSet<DataLayer.Models.Master.Quiz_.Quiz_Creation> Quizzes { get; set; }
        public virtual DbSet<DataLayer.Models.Child.Quiz_.QuizSubmission> QuizSubmissions { get; set; }
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Checking IsConfigured lets a caller supply its own options; only when none were
            // given is the shared connection string used.
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlServer(DbSettings.ConnectionString);
        }

        /// <summary>
        /// Because Id is marked computed and stored, Entity Framework leaves it out of inserts and
        /// updates and reads the database's value back after saving.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // A course's Id (read by GetByCourseIdNormal and the marketplace) always equals its key
            // CourseId: the database computes it from CourseId.
            modelBuilder.Entity<DataLayer.Models.Master.Course_Admin.Course_Creation>().Property(c => c.Id).HasComputedColumnSql("\"CourseId\"", stored: true);
        }
    }
}
