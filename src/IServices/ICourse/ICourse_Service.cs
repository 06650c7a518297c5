/*
 * Declares operations for course admins and their courses: create, update, status change, delete
 * and lookup for each, filtered lists returned with a total count, media upload, category and
 * amount-type lookups, and per-admin course counts and dashboard data. Unlike the checklist
 * service, no method here takes a domain name.
 */
using DataLayer.Models.Master.Course_Admin;
using DataLayer.Models.Request.Course_Admin;
using DataLayer.Models.Request.Courses;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Response.Course_Admin;
using DataLayer.Models.Response.Courses_Res;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.ICourse
{
    public interface ICourse_Service
    {
        Task<Courseadmin> CreateCourseAdmin(Course_Createquest course_Createquest);

        Task<Courseadmin> UpdateCourseAdmin(Courseadmin_Update courseadmin_Update);

        Task<bool> UpdateCourseAdminStatus(Update_Status update_Status);

        Task<bool> DeleteCourseAdmin(int id);

        Task<Courseadmin> GetByCourseAdminIdNormal(int id);

        Task<(List<CourseAdminData> Course, int TotalItems)> GetCourseAdminsAsync(CompanyRequest queryParameters);

        Task<Courseadmin> GetByEmailOrPhoneExcluding(string email, string phone, int userId);

        Task<Course_Creation> CreateCourse(Create_Coursescs create_Coursescs);

        Task<Course_Creation> UpdateCourse(Update_Courses update_Courses);

        Task<Course_Creation> GetByCourseIdNormal(int id);

        Task<bool> UpdateCourseStatus(Update_Status update_Status);

        /// <summary>
        /// DeleteCourse also takes the id of the deleting user, while DeleteCourseAdmin takes only
        /// the id.
        /// </summary>
        Task<bool> DeleteCourse(int id, int deleted_by);

        Task<(List<Course_Pageresp> Courses, int TotalItems)> GetCoursesAsync(Product_pagiingReqeust queryParameters);

        /// <summary>
        /// Takes both a course id and a course admin id and returns an untyped object, so callers
        /// must know its shape.
        /// </summary>
        Task<object> GetCourseById(int course_id, int courseadmin_id);

        /// <summary>
        /// This UploadMedia takes only the file, unlike the checklist variant, which also takes
        /// inspection, checklist and item ids.
        /// </summary>
        Task<string> UploadMedia(IFormFile uploadedFiles);

        Task<List<DataLayer.Models.Master.Course_Admin.Course_Category>> GetAllCategoriesAsync();

        Task<IEnumerable<DataLayer.Models.Master.Course_Admin.Course_Category>> GetCoursecategory();

        Task<IEnumerable<DataLayer.Models.Master.Plans.Amount_Type>> GetCourseamounttype();

        Task<int> GetCourseCountByCourseAdminIdAsync(int courseadmin_id);

        Task<object> GetCourseAdminDashboardDetails(int courseadmin_id);

        Task<bool> UpdateCourseadminAsync(CourseadminUpdateDto updateDto);
    }
}
