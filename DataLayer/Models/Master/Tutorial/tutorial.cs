/*
 * Maps one row of the tutorial table: its title, text, tags, status, thumbnail and publish window,
 * plus four nullable ids. Each of these ids has a navigation property for the linked subject,
 * tutorial type, sub-category or course level, whose types come from the common LMS models.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataLayer.Models.LMS_CommonModels;

namespace DataLayer.Models.Master.Tutorial
{
    [Table("tutorial")]
    public class tutorial
    {
        [Key]
        public int tutorialId { get; set; }
        public string tutorialGuid { get; set; }
        public string title { get; set; }
        public string tutorial1 { get; set; }
        public string Description { get; set; }
        public string Tags { get; set; }
        public string Status { get; set; }
        public string ThumbnailImage { get; set; }
        public int? Sequance { get; set; }
        public int? SubjectId { get; set; }
        public int? SubCategoryId { get; set; }
        public int? TutorialTypeId { get; set; }
        public int? CourseLevel { get; set; }
        public bool? IsDeleted { get; set; }
        public bool? IsPublic { get; set; }
        /// <summary>
        /// DateOnly keeps just the publish day with no time of day, unlike updatedOn, which is a
        /// full DateTime.
        /// </summary>
        public DateOnly? publishDate { get; set; }
        public DateOnly? publishEndDate { get; set; }
        public DateTime? updatedOn { get; set; }
        public subject SubjectIdNavigation { get; set; }
        public tutorial_type TutorialTypeIdNavigation { get; set; }
        public sub_category SubCategoryIdNavigation { get; set; }
        public course_level CourseLevelNavigation { get; set; }
    }
}
