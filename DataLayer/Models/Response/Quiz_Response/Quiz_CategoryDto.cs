namespace DataLayer.Models.Response.Quiz_Response
{
    /// <summary>A category with the quizzes filed under it.</summary>
    public class Quiz_CategoryDto
    {
        public int? category_id { get; set; }
        public string category_name { get; set; }
        public List<QuizWithCategory> quizzes { get; set; }
    }
}
