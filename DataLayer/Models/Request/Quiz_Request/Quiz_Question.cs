namespace DataLayer.Models.Request.Quiz_Request
{
    /// <summary>
    /// One question of a quiz. correct_option is the zero-based index into options; it is left
    /// null when a quiz is shown to someone taking it.
    /// </summary>
    public class Quiz_Question
    {
        public int question_no { get; set; }
        public string question { get; set; }
        public List<string> options { get; set; }
        public int? correct_option { get; set; }
        public int marks { get; set; } = 1;
    }
}
