/*
 * A user's answers to one quiz, given as Quiz_Answer items.
 */
namespace DataLayer.Models.Request.Quiz_Request
{
    public class QuizSubmission_Create
    {
        public int quiz_id { get; set; }
        public int user_id { get; set; }
        public List<Quiz_Answer> answers { get; set; }
    }
}
