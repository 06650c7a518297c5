/*
 * Full marketplace view of one course: its admin and type, counts of users, lessons, quizzes,
 * assignments and references, a running time split into hours, minutes and seconds, and its
 * content list.
 */
namespace DataLayer.Models.Response.Course_Admin
{
    public class MarketPlaceCourseDetail
    {
        public string summary { get; set; }
        public int CourseId { get; set; }
        public int CourseAdminId { get; set; }
        public string Course_Admin_Name { get; set; }
        public int book_now_id { get; set; }
        public int CourseTypeId { get; set; }
        public string CourseType { get; set; }
        public string Course_Name { get; set; }
        public int? TotalUser { get; set; }
        public int CourseHave { get; set; }
        /// <summary>
        /// Running time is held as three separate ints rather than one TimeSpan, so each part is
        /// read on its own.
        /// </summary>
        public int TotalHour { get; set; }
        public int TotalMinutes { get; set; }
        public int TotalSeconds { get; set; }
        public int Total_Lesson { get; set; }
        public int Total_Quiz { get; set; }
        public int Total_Assignment { get; set; }
        public int TotalReference { get; set; }
        public bool? IsApplicableAgent { get; set; }
        public bool? IsApplicableVAOptional { get; set; }
        public string Currency { get; set; }
        public string Describe_About_The_Course { get; set; }
        /// <summary>
        /// No initializer, so the content list is null until it is set.
        /// </summary>
        public List<MarketPlaceCourseContent> Course_Content { get; set; }
    }
}
