namespace DataLayer.Models.Request.Quiz_Request
{
    /// <summary>The option (zero-based index) a user chose for one question.</summary>
    public class Quiz_Answer
    {
        public int question_no { get; set; }
        public int? selected_option { get; set; }
    }
}
