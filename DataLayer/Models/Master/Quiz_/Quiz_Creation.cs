using DataLayer.Models.Master.Course_Admin;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Quiz_
{
    /// <summary>
    /// A quiz that a course admin sets for one of their courses. The questions, with their options,
    /// correct option and marks, are kept as one JSON array in QuestionsJson.
    /// </summary>
    [Table("quiz_creation")]
    public class Quiz_Creation
    {
        [Key]
        public int QuizId { get; set; }
        public int CourseAdminId { get; set; }
        public int CourseId { get; set; }
        public int? CategoryId { get; set; }
        public string QuizTitle { get; set; }
        public string Description { get; set; }
        public string QuestionsJson { get; set; }
        public int TotalMarks { get; set; }
        public int? PassPercentage { get; set; }
        public int? DurationMinutes { get; set; }
        public int? CreatedBy { get; set; }
        public int? DeletedBy { get; set; }
        public bool? Status { get; set; } = true;
        public bool? IsDeleted { get; set; } = false;
        public DateTime? CreatedAt { get; set; } = DateTime.UtcNow;
        public DateTime? UpdatedAt { get; set; }

        [ForeignKey(nameof(CategoryId))]
        public Course_Category Category { get; set; }
        [ForeignKey(nameof(CourseId))]
        public Course_Creation Course { get; set; }
        [ForeignKey(nameof(CourseAdminId))]
        public Courseadmin Courseadmin { get; set; }
    }
}
