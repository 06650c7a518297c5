/*
 * Imports Quiz_Question from the request models; the class below repeats the QuizWithCategory
 * fields except createdat and adds the question list.
 */
using DataLayer.Models.Request.Quiz_Request;

namespace DataLayer.Models.Response.Quiz_Response
{
    /// <summary>A quiz as it is taken: its questions and options, without the correct options.</summary>
    public class Quiz_Listbyid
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
        public int? pass_percentage { get; set; }
        public int? duration_minutes { get; set; }
        public bool? status { get; set; }
        /// <summary>
        /// Reuses the request type Quiz_Question, so a change to that type changes this response
        /// too.
        /// </summary>
        public List<Quiz_Question> questions { get; set; }
    }
}
