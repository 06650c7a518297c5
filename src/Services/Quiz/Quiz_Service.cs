/*
 * Manages course admins' quizzes and users' quiz attempts through Entity Framework Core, in the
 * manner of Course_Service: each method opens its own DataContext and saves before it returns.
 * Quizzes are soft-deleted through IsDeleted, and reads and updates skip deleted rows. A quiz's
 * questions (options, correct option, marks) are stored as one JSON array. A submission is marked
 * against the stored questions and saved with its score and the domain of the user's company.
 */
using AutoMapper;
using BusinessRepository.IServices.IQuiz;
using DataLayer.Models.Child.Company;
using DataLayer.Models.Child.Quiz_;
using DataLayer.Models.Master.Quiz_;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Quiz_Request;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response;
using DataLayer.Models.Response.Quiz_Response;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Quiz
{
    public class Quiz_Service : IQuiz_Service
    {
        private static List<Quiz_Question> ReadQuestions(string questionsJson)
        {
            if (string.IsNullOrWhiteSpace(questionsJson))
                return new List<Quiz_Question>();
            return JsonSerializer.Deserialize<List<Quiz_Question>>(questionsJson) ?? new List<Quiz_Question>();
        }

        /// <summary>
        /// Numbers unnumbered questions by position, checks that each correct option points at one
        /// of its options, and returns the JSON to store with the quiz's total marks.
        /// </summary>
        private static (string QuestionsJson, int TotalMarks) WriteQuestions(List<Quiz_Question> questions)
        {
            questions = questions ?? new List<Quiz_Question>();
            for (int i = 0; i < questions.Count; i++)
            {
                var question = questions[i];
                if (question.question_no <= 0)
                    question.question_no = i + 1;
                if (question.options == null || question.correct_option == null
                    || question.correct_option < 0 || question.correct_option >= question.options.Count)
                    throw new ArgumentException($"Question {question.question_no} needs options and a correct option among them.");
                if (question.marks < 0)
                    throw new ArgumentException($"Question {question.question_no} has negative marks.");
            }
            if (questions.Select(q => q.question_no).Distinct().Count() != questions.Count)
                throw new ArgumentException("Question numbers must be unique.");
            return (JsonSerializer.Serialize(questions), questions.Sum(q => q.marks));
        }

        public async Task<Quiz_Creation> CreateQuiz(Quiz_Create quiz_Create)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                // The quiz must belong to a non-deleted course of the same admin; otherwise null.
                var courseExists = await _context.Courses.AnyAsync(c => c.CourseId == quiz_Create.course_id
                    && c.CourseAdminId == quiz_Create.courseadmin_id && c.IsDeleted == false);
                if (!courseExists)
                    return null;
                var (questionsJson, totalMarks) = WriteQuestions(quiz_Create.questions);
                var quiz = new Quiz_Creation
                {
                    CourseAdminId = quiz_Create.courseadmin_id,
                    CourseId = quiz_Create.course_id,
                    CategoryId = quiz_Create.category_id,
                    QuizTitle = quiz_Create.quiz_title,
                    Description = quiz_Create.description,
                    QuestionsJson = questionsJson,
                    TotalMarks = totalMarks,
                    PassPercentage = quiz_Create.pass_percentage,
                    DurationMinutes = quiz_Create.duration_minutes,
                    CreatedBy = quiz_Create.created_by
                };
                await _context.AddAsync(quiz);
                await _context.SaveChangesAsync();
                return quiz;
            }
        }

        public async Task<Quiz_Creation> UpdateQuiz(Quiz_Update quiz_Update)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                // A missing or deleted quiz returns null. Every editable field is replaced from the
                // request; the owner, creator and status are kept.
                var quiz = await _context.Quizzes.FirstOrDefaultAsync(q => q.QuizId == quiz_Update.quiz_id && q.IsDeleted == false);
                if (quiz == null)
                    return null;
                if (quiz.CourseId != quiz_Update.course_id)
                {
                    var courseExists = await _context.Courses.AnyAsync(c => c.CourseId == quiz_Update.course_id
                        && c.CourseAdminId == quiz.CourseAdminId && c.IsDeleted == false);
                    if (!courseExists)
                        return null;
                }
                var (questionsJson, totalMarks) = WriteQuestions(quiz_Update.questions);
                quiz.CourseId = quiz_Update.course_id;
                quiz.CategoryId = quiz_Update.category_id;
                quiz.QuizTitle = quiz_Update.quiz_title;
                quiz.Description = quiz_Update.description;
                quiz.QuestionsJson = questionsJson;
                quiz.TotalMarks = totalMarks;
                quiz.PassPercentage = quiz_Update.pass_percentage;
                quiz.DurationMinutes = quiz_Update.duration_minutes;
                quiz.UpdatedAt = DateTime.UtcNow;
                await _context.SaveChangesAsync();
                return quiz;
            }
        }

        /// <summary>
        /// Sets Status on a non-deleted quiz. A missing or deleted quiz, or a null Status, gives false.
        /// </summary>
        public async Task<bool> UpdateQuizStatus(Update_Status update_Status)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                var quiz = await _context.Quizzes.FirstOrDefaultAsync(q => q.QuizId == update_Status.Id && q.IsDeleted == false);
                if (quiz == null || update_Status.Status == null)
                    return false;
                quiz.Status = (bool)update_Status.Status;
                quiz.UpdatedAt = DateTime.UtcNow;
                await _context.SaveChangesAsync();
                return true;
            }
        }

        public async Task<bool> DeleteQuiz(int id, int deleted_by)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                // The lookup ignores IsDeleted, so a repeated delete returns false.
                var quiz = await _context.Quizzes.FirstOrDefaultAsync(q => q.QuizId == id);
                if (quiz == null || quiz.IsDeleted == true)
                    return false;
                quiz.IsDeleted = true;
                quiz.DeletedBy = deleted_by;
                quiz.UpdatedAt = DateTime.UtcNow;
                await _context.SaveChangesAsync();
                return true;
            }
        }

        /// <summary>
        /// Lists non-deleted quizzes, filtered by SearchTerm (title or description), Status
        /// ("active"/"inactive"), category and created_by (the course admin), sorted by SortBy
        /// (quizname, quizname_desc, status, date_asc, date_desc; newest first by default), and paged
        /// when Page and PageSize are positive. TotalPages lists the page numbers 1..n for the match
        /// count at that page size.
        /// </summary>
        public async Task<(List<QuizWithCategory> quizlistGet, int TotalCount, List<int> TotalPages)> GetQuizAsync(Product_pagiingReqeust queryParameters)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                var quizQuery = _context.Quizzes.Where(q => q.IsDeleted == false);

                if (!string.IsNullOrWhiteSpace(queryParameters.SearchTerm))
                {
                    string searchTermLower = queryParameters.SearchTerm.ToLower();
                    quizQuery = quizQuery.Where(q =>
                        (q.QuizTitle != null && q.QuizTitle.ToLower().Contains(searchTermLower)) ||
                        (q.Description != null && q.Description.ToLower().Contains(searchTermLower)));
                }
                if (!string.IsNullOrWhiteSpace(queryParameters.Status))
                {
                    switch (queryParameters.Status.ToLower())
                    {
                        case "active":
                            quizQuery = quizQuery.Where(q => q.Status == true);
                            break;
                        case "inactive":
                            quizQuery = quizQuery.Where(q => q.Status == false);
                            break;
                    }
                }
                if (queryParameters.category > 0)
                    quizQuery = quizQuery.Where(q => q.CategoryId == queryParameters.category);
                if (queryParameters.created_by > 0)
                    quizQuery = quizQuery.Where(q => q.CourseAdminId == queryParameters.created_by);

                var totalCount = await quizQuery.CountAsync();

                switch ((queryParameters.SortBy ?? string.Empty).ToLower())
                {
                    case "quizname": quizQuery = quizQuery.OrderBy(q => q.QuizTitle); break;
                    case "quizname_desc": quizQuery = quizQuery.OrderByDescending(q => q.QuizTitle); break;
                    case "status": quizQuery = quizQuery.OrderByDescending(q => q.Status == true).ThenByDescending(q => q.CreatedAt); break;
                    case "date_asc": quizQuery = quizQuery.OrderBy(q => q.CreatedAt); break;
                    default: quizQuery = quizQuery.OrderByDescending(q => q.CreatedAt); break;
                }

                var totalPages = new List<int>();
                if (queryParameters.Page > 0 && queryParameters.PageSize > 0)
                {
                    quizQuery = quizQuery
                        .Skip((queryParameters.Page - 1) * queryParameters.PageSize)
                        .Take(queryParameters.PageSize);
                    int pageCount = (int)Math.Ceiling(totalCount / (double)queryParameters.PageSize);
                    totalPages = System.Linq.Enumerable.Range(1, pageCount).ToList();
                }
                else if (totalCount > 0)
                {
                    totalPages.Add(1);
                }

                var quizzes = await quizQuery
                    .Select(q => new QuizWithCategory
                    {
                        quiz_id = q.QuizId,
                        courseadmin_id = q.CourseAdminId,
                        course_id = q.CourseId,
                        course_name = q.Course != null ? q.Course.CourseName : null,
                        category_id = q.CategoryId,
                        category_name = q.Category != null ? q.Category.Name : null,
                        quiz_title = q.QuizTitle,
                        description = q.Description,
                        total_marks = q.TotalMarks,
                        pass_percentage = q.PassPercentage,
                        duration_minutes = q.DurationMinutes,
                        status = q.Status,
                        createdat = q.CreatedAt
                    })
                    .ToListAsync();

                return (quizzes, totalCount, totalPages);
            }
        }

        /// <summary>
        /// The quiz as it is taken: both ids must match a non-deleted quiz, and the correct options
        /// are left out of the questions. Null when nothing matches.
        /// </summary>
        public async Task<Quiz_Listbyid> GetQuizById(int quiz_id, int courseadmin_id)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                var quiz = await _context.Quizzes
                    .Where(q => q.QuizId == quiz_id && q.CourseAdminId == courseadmin_id && q.IsDeleted == false)
                    .Select(q => new
                    {
                        q.QuizId,
                        q.CourseAdminId,
                        q.CourseId,
                        CourseName = q.Course != null ? q.Course.CourseName : null,
                        q.CategoryId,
                        CategoryName = q.Category != null ? q.Category.Name : null,
                        q.QuizTitle,
                        q.Description,
                        q.TotalMarks,
                        q.PassPercentage,
                        q.DurationMinutes,
                        q.Status,
                        q.QuestionsJson
                    })
                    .FirstOrDefaultAsync();
                if (quiz == null)
                    return null;

                var questions = ReadQuestions(quiz.QuestionsJson);
                foreach (var question in questions)
                    question.correct_option = null;

                return new Quiz_Listbyid
                {
                    quiz_id = quiz.QuizId,
                    courseadmin_id = quiz.CourseAdminId,
                    course_id = quiz.CourseId,
                    course_name = quiz.CourseName,
                    category_id = quiz.CategoryId,
                    category_name = quiz.CategoryName,
                    quiz_title = quiz.QuizTitle,
                    description = quiz.Description,
                    total_marks = quiz.TotalMarks,
                    pass_percentage = quiz.PassPercentage,
                    duration_minutes = quiz.DurationMinutes,
                    status = quiz.Status,
                    questions = questions
                };
            }
        }

        /// <summary>
        /// All non-deleted quizzes of the admin, active or not, grouped by category (categories by
        /// name, uncategorised last; quizzes newest first).
        /// </summary>
        public async Task<List<Quiz_CategoryDto>> GetAllQuizAsync(int courseAdminId)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                var quizzes = await _context.Quizzes
                    .Where(q => q.CourseAdminId == courseAdminId && q.IsDeleted == false)
                    .OrderByDescending(q => q.CreatedAt)
                    .Select(q => new QuizWithCategory
                    {
                        quiz_id = q.QuizId,
                        courseadmin_id = q.CourseAdminId,
                        course_id = q.CourseId,
                        course_name = q.Course != null ? q.Course.CourseName : null,
                        category_id = q.CategoryId,
                        category_name = q.Category != null ? q.Category.Name : null,
                        quiz_title = q.QuizTitle,
                        description = q.Description,
                        total_marks = q.TotalMarks,
                        pass_percentage = q.PassPercentage,
                        duration_minutes = q.DurationMinutes,
                        status = q.Status,
                        createdat = q.CreatedAt
                    })
                    .ToListAsync();

                return quizzes
                    .GroupBy(q => new { q.category_id, q.category_name })
                    .OrderBy(g => g.Key.category_id == null)
                    .ThenBy(g => g.Key.category_name)
                    .Select(g => new Quiz_CategoryDto
                    {
                        category_id = g.Key.category_id,
                        category_name = g.Key.category_name,
                        quizzes = g.ToList()
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Everything needed to edit one of the admin's quizzes, the correct options and marks
        /// included, as an anonymous object; null when the admin has no such non-deleted quiz.
        /// </summary>
        public async Task<object> GetAllQuizEditAsync(int quizId, int courseAdminId)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                var quiz = await _context.Quizzes
                    .Where(q => q.QuizId == quizId && q.CourseAdminId == courseAdminId && q.IsDeleted == false)
                    .Select(q => new
                    {
                        q.QuizId,
                        q.CourseAdminId,
                        q.CourseId,
                        CourseName = q.Course != null ? q.Course.CourseName : null,
                        q.CategoryId,
                        CategoryName = q.Category != null ? q.Category.Name : null,
                        q.QuizTitle,
                        q.Description,
                        q.TotalMarks,
                        q.PassPercentage,
                        q.DurationMinutes,
                        q.Status,
                        q.CreatedAt,
                        q.UpdatedAt,
                        q.QuestionsJson
                    })
                    .FirstOrDefaultAsync();
                if (quiz == null)
                    return null;

                return new
                {
                    quiz_id = quiz.QuizId,
                    courseadmin_id = quiz.CourseAdminId,
                    course = new { course_id = quiz.CourseId, course_name = quiz.CourseName },
                    category = quiz.CategoryId != null ? new { category_id = quiz.CategoryId, name = quiz.CategoryName } : null,
                    quiz_title = quiz.QuizTitle,
                    description = quiz.Description,
                    total_marks = quiz.TotalMarks,
                    pass_percentage = quiz.PassPercentage,
                    duration_minutes = quiz.DurationMinutes,
                    status = quiz.Status,
                    createdat = quiz.CreatedAt,
                    updatedat = quiz.UpdatedAt,
                    questions = ReadQuestions(quiz.QuestionsJson)
                };
            }
        }

        /// <summary>
        /// Marks an attempt at an active, non-deleted quiz and saves it with the user's company
        /// domain. A question scores its marks when the chosen option is its correct option;
        /// unanswered questions score nothing, and answers to unknown questions are ignored. The
        /// attempt passes when the percentage reaches the quiz's pass percentage (any attempt
        /// passes when the quiz sets none). Null when the quiz is not open.
        /// </summary>
        public async Task<QuizSubmission> CreateQuizSubmission(QuizSubmission_Create quizSubmission_create, string domainname)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                var quiz = await _context.Quizzes.FirstOrDefaultAsync(q => q.QuizId == quizSubmission_create.quiz_id
                    && q.IsDeleted == false && q.Status == true);
                if (quiz == null)
                    return null;

                var questions = ReadQuestions(quiz.QuestionsJson);
                var answers = (quizSubmission_create.answers ?? new List<Quiz_Answer>())
                    .GroupBy(a => a.question_no)
                    .ToDictionary(g => g.Key, g => g.First().selected_option);

                int correct = 0, score = 0;
                foreach (var question in questions)
                {
                    if (answers.TryGetValue(question.question_no, out var selected)
                        && selected != null && selected == question.correct_option)
                    {
                        correct++;
                        score += question.marks;
                    }
                }
                int totalMarks = questions.Sum(q => q.marks);
                decimal percentage = totalMarks > 0 ? Math.Round(score * 100m / totalMarks, 2) : 0m;

                var submission = new QuizSubmission
                {
                    QuizId = quiz.QuizId,
                    UserId = quizSubmission_create.user_id,
                    DomainName = domainname,
                    AnswersJson = JsonSerializer.Serialize(quizSubmission_create.answers ?? new List<Quiz_Answer>()),
                    CorrectAnswers = correct,
                    TotalQuestions = questions.Count,
                    Score = score,
                    TotalMarks = totalMarks,
                    Percentage = percentage,
                    IsPassed = quiz.PassPercentage == null || percentage >= quiz.PassPercentage.Value,
                    SubmittedAt = DateTime.UtcNow
                };
                await _context.AddAsync(submission);
                await _context.SaveChangesAsync();
                return submission;
            }
        }

        /// <summary>
        /// The admin's non-deleted quizzes for one course, active or not, newest first.
        /// </summary>
        public async Task<List<Quiz_Creation>> GetQuizzesByCourseAdminAndCourseAsync(int courseadminId, int courseId)
        {
            using (var _context = new DataLayer.Models.Master.Company.DataContext())
            {
                return await _context.Quizzes
                    .Where(q => q.CourseAdminId == courseadminId && q.CourseId == courseId && q.IsDeleted == false)
                    .OrderByDescending(q => q.CreatedAt)
                    .ToListAsync();
            }
        }

    }

}
