/*
 * Quiz operations: create, update, status change, delete, paged and per-admin listings, an edit
 * view, submissions under a domain name, and lookup by admin and course.
 */
using DataLayer.Models.Child.Quiz_;
using DataLayer.Models.Master.Quiz_;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Quiz_Request;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response.Quiz_Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IQuiz
{
    public interface IQuiz_Service
    {
        Task<Quiz_Creation> CreateQuiz(Quiz_Create quiz_Create);

        Task<Quiz_Creation> UpdateQuiz(Quiz_Update quiz_Update);

        Task<bool> UpdateQuizStatus(Update_Status update_Status);

        Task<bool> DeleteQuiz(int id, int deleted_by);

        /// <summary>
        /// Through Api this three-part tuple becomes an object keyed quizlistGet, TotalCount and
        /// TotalPages, with the names kept as written.
        /// </summary>
        Task<(List<QuizWithCategory> quizlistGet, int TotalCount, List<int> TotalPages)> GetQuizAsync(Product_pagiingReqeust queryParameters);

        Task<Quiz_Listbyid> GetQuizById(int quiz_id, int courseadmin_id);

        Task<List<Quiz_CategoryDto>> GetAllQuizAsync(int courseAdminId);

        Task<object> GetAllQuizEditAsync(int quizId, int courseAdminId);

        /// <summary>
        /// Api matches request fields to these parameter names without regard to case. It picks
        /// this method only when quizSubmission_create and domainname are both supplied, and
        /// otherwise answers 404.
        /// </summary>
        Task<QuizSubmission> CreateQuizSubmission(QuizSubmission_Create quizSubmission_create, string domainname);

        Task<List<Quiz_Creation>> GetQuizzesByCourseAdminAndCourseAsync(int courseadminId, int courseId);
    }
}
