/*
 * Declares marketplace reads over course and product admins. They return a filtered admin list
 * with a count, plain admin lists from two request types, an admin's courses filtered by a type
 * id, and detail views of an admin's courses or products for a given user id. No method takes a
 * domain name.
 */
using DataLayer.Data;
using DataLayer.Models.Master.Course_Admin;
using DataLayer.Models.Master.Plans;
using DataLayer.Models.Master.User_Master;
using DataLayer.Models.Request.Courses;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Course_Admin;
using DataLayer.Models.Response.Courses_Res;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IMarketplace
{
    public interface IMarketplace_Service
    {
        Task<(List<MarketPlaceCourseAdmin> items, int count)> GetCourseAdminAsync(CompanyRequest queryParameters);

        Task<List<Course_Creation>> GetCoursesByAdminIdAsync(int courseAdminId, int typeid);

        Task<List<MarketPlaceCourseAdmin>> GetCourseAdminListAsync(CompanyRequestmarket queryParameters);

        Task<List<MarketPlaceproductAdmin>> GetProductAdminListAsync(CompanyRequest queryParameters);

        Task<MarketPlaceCourseDetail> GetCourseAdminCoursesById(int courseAdminId, int userId);

        Task<MarketPlaceProductDetail> GetproductAdminProductsById(int courseAdminId, int userId);

    }
}
