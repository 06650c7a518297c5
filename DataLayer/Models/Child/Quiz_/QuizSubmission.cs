/*
 * Maps a quiz_submission row that keeps the answers as JSON and the result both as counts of
 * questions and as marks.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Quiz_
{
    /// <summary>One attempt at a quiz by a user of a company domain, with its marked result.</summary>
    [Table("quiz_submission")]
    public class QuizSubmission
    {
        [Key]
        public int SubmissionId { get; set; }
        public int QuizId { get; set; }
        public int UserId { get; set; }
        public string DomainName { get; set; }
        public string AnswersJson { get; set; }
        public int CorrectAnswers { get; set; }
        public int TotalQuestions { get; set; }
        public int Score { get; set; }
        public int TotalMarks { get; set; }
        public decimal Percentage { get; set; }
        public bool IsPassed { get; set; }
        /// <summary>
        /// SubmittedAt defaults to the UTC time the object is built, so a new submission is stamped
        /// even if the caller sets nothing.
        /// </summary>
        public DateTime SubmittedAt { get; set; } = DateTime.UtcNow;
    }
}
