/*
 * Implements the quiz service contract with methods that keep no state and ignore their arguments.
 * Boolean operations return false, single records and lists return null, and the paged query
 * returns null lists with a zero count. No method awaits, so each task is complete before the call
 * returns and no call order is required.
 */
using AutoMapper;
using BusinessRepository.IServices.IQuiz;
using DataLayer.Interface.Interface;
using DataLayer.Models.Child.Company;
using DataLayer.Models.Child.Quiz_;
using DataLayer.Models.Master.Quiz_;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Quiz_Request;
using DataLayer.Models.Request.Support;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response;
using DataLayer.Models.Response.Master;
using DataLayer.Models.Response.Quiz_Response;
using DataLayer.Models.Response.Tutorial;
using DataLayer.Repository.Repository;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Quiz
{
    public class Quiz_Service : IQuiz_Service
    {
        public async Task<Quiz_Creation> CreateQuiz(Quiz_Create quiz_Create)
        {
            return null;
        }

        public async Task<Quiz_Creation> UpdateQuiz(Quiz_Update quiz_Update)
        {
            return null;
        }

        /// <summary>
        /// Returns false for any input, as DeleteQuiz below also does, so neither a status change
        /// nor a delete reports success.
        /// </summary>
        public async Task<bool> UpdateQuizStatus(Update_Status update_Status)
        {
            return false;
        }

        public async Task<bool> DeleteQuiz(int id, int deleted_by)
        {
            return false;
        }

        /// <summary>
        /// TotalPages comes back null rather than as an empty list, alongside a TotalCount of 0.
        /// </summary>
        public async Task<(List<QuizWithCategory> quizlistGet, int TotalCount, List<int> TotalPages)> GetQuizAsync(Product_pagiingReqeust queryParameters)
        {
            return (null, 0, null);
        }

        public async Task<Quiz_Listbyid> GetQuizById(int quiz_id, int courseadmin_id)
        {
            return null;
        }


        public async Task<List<Quiz_CategoryDto>> GetAllQuizAsync(int courseAdminId)
        {
            return null;
        }

        /// <summary>
        /// The declared return type is object, so callers receive an untyped null.
        /// </summary>
        public async Task<object> GetAllQuizEditAsync(int quizId, int courseAdminId)
        {
            return null;
        }

        /// <summary>
        /// domainname is not read, and the submission result is null.
        /// </summary>
        public async Task<QuizSubmission> CreateQuizSubmission(QuizSubmission_Create quizSubmission_create, string domainname)
        {
            return null;
        }

        public async Task<List<Quiz_Creation>> GetQuizzesByCourseAdminAndCourseAsync(int courseadminId, int courseId)
        {
            return null;
        }

    }

}
