/*
 * Fields for a new tutorial: title, body, description, tags, status, thumbnail, ordering,
 * classification ids, level, publish window and update time.
 */
namespace DataLayer.Models.Request.Tutorial
{
    public class Tutorial_Request
    {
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
        /// <summary>
        /// Nullable flags and ids let a request leave any of them unset.
        /// </summary>
        public bool? IsDeleted { get; set; }
        /// <summary>
        /// DateOnly holds a calendar day without a time, unlike updatedOn, which is a DateTime.
        /// </summary>
        public DateOnly? publishDate { get; set; }
        public DateOnly? publishEndDate { get; set; }
        public DateTime? updatedOn { get; set; }
    }
}
