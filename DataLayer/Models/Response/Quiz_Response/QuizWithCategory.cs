/*
 * Flat quiz row that carries its course and category names beside their ids; Quiz_CategoryDto
 * groups these rows under a category.
 */
namespace DataLayer.Models.Response.Quiz_Response
{
    /// <summary>A quiz row of a list, with its category and course names.</summary>
    public class QuizWithCategory
    {
        public int quiz_id { get; set; }
        public int courseadmin_id { get; set; }
        public int course_id { get; set; }
        public string course_name { get; set; }
        public int? category_id { get; set; }
        public string category_name { get; set; }
        public string quiz_title { get; set; }
        public string description { get; set; }
        public int total_marks { get; set; }
        /// <summary>
        /// pass_percentage and duration_minutes are nullable, so a quiz may set neither, while
        /// total_marks always has a value.
        /// </summary>
        public int? pass_percentage { get; set; }
        public int? duration_minutes { get; set; }
        public bool? status { get; set; }
        public DateTime? createdat { get; set; }
    }
}
