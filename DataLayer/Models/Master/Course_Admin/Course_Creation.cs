/*
 * Maps a course_creation row that holds two groups of fields: the course admin's own description,
 * prices and flags, and marketplace listing columns. Several listing columns sit beside fields of
 * similar meaning, such as Course_Name beside CourseName and CourseImage beside ImageUrl.
 * Navigation properties load the course's category through CategoryId and its owning course admin
 * through CourseAdminId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Course_Admin
{
    [Table("course_creation")]
    public class Course_Creation
    {
        [Key]
        public int CourseId { get; set; }
        /// <summary>Same value as CourseId; the database computes it (see DataContext and DBContext).</summary>
        public int Id { get; set; }
        public int CourseAdminId { get; set; }
        public string CourseName { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// Every price is a nullable decimal, so an unset price is null rather than zero, and sums
        /// or comparisons must handle null.
        /// </summary>
        public decimal? PartnerPrice { get; set; }
        public decimal? UserPrice { get; set; }
        public int? CategoryId { get; set; }
        public List<string> Tags { get; set; }
        public string Highlights { get; set; }
        public string Duration { get; set; }
        /// <summary>
        /// Four price kinds each have an Old… field and a current field. The institution one is
        /// named Institution rather than InstitutionPrice.
        /// </summary>
        public decimal? OldLivePrice { get; set; }
        public decimal? LivePrice { get; set; }
        public decimal? OldRecordPrice { get; set; }
        public decimal? RecordPrice { get; set; }
        public decimal? OldInstitutionPrice { get; set; }
        public decimal? Institution { get; set; }
        public decimal? OldOfflinePrice { get; set; }
        public decimal? OfflinePrice { get; set; }
        public int? NumberOfVideos { get; set; }
        public int? CreatedBy { get; set; }
        public int? DeletedBy { get; set; }
        /// <summary>
        /// A new course object starts active, not deleted and stamped with the current UTC time.
        /// UpdatedAt stays null until it is set.
        /// </summary>
        public bool? Status { get; set; } = true;
        public bool? IsDeleted { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.UtcNow;
        public DateTime? UpdatedAt { get; set; }

        // Marketplace listing columns
        public string Course_Name { get; set; }
        /// <summary>
        /// Course_Type_Id is a non-nullable int, so a course saved without a type stores 0.
        /// </summary>
        public int Course_Type_Id { get; set; }
        public string Course_Type_Name { get; set; }
        public bool? IsPublish { get; set; }
        public bool? IsApproval { get; set; }
        public string CourseImage { get; set; }
        public int? TotalUsers { get; set; }
        public decimal? CourseCost { get; set; }
        public bool? IsApplicableAgent { get; set; }
        public bool? IsApplicableVAOptional { get; set; }
        public string Currency { get; set; }
        public string Describe_About_The_Course { get; set; }
        public string SummaryType { get; set; }

        /// <summary>
        /// CategoryId is nullable, so a course may have no category, and Category then stays null.
        /// CourseAdminId is not nullable, so every course names an admin.
        /// </summary>
        [ForeignKey(nameof(CategoryId))]
        public Course_Category Category { get; set; }
        [ForeignKey(nameof(CourseAdminId))]
        public Courseadmin Courseadmin { get; set; }
    }
}
