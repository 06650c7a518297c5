/*
 * Request to update the quiz named by quiz_id; it matches Quiz_Create but without the course admin
 * and creator ids.
 */
namespace DataLayer.Models.Request.Quiz_Request
{
    public class Quiz_Update
    {
        public int quiz_id { get; set; }
        public int course_id { get; set; }
        public int? category_id { get; set; }
        public string quiz_title { get; set; }
        public string description { get; set; }
        public int? pass_percentage { get; set; }
        public int? duration_minutes { get; set; }
        public List<Quiz_Question> questions { get; set; }
    }
}
