/*
 * Declares the user-management contract across identity registration, the super admin profile, and
 * domain-scoped drivers, fleet users and service managers. The first five methods take no
 * domainname, and every method after Updateuserbyid does. Drivers, fleet users and service
 * managers each have their own create, paged list, update and delete calls. Createfleet and
 * Createservice share the Service_Request type, and Updatefleet and Updateservice share
 * Update_ServiceFleet.
 */
using DataLayer.Models.Authentication.SignUp;
using DataLayer.Models.Authentication.User;
using DataLayer.Models.Child.User;
using DataLayer.Models.Master.Super_admin;
using DataLayer.Models.Request.User;
using DataLayer.Models.Response;
using DataLayer.Models.Response.Driver;
using DataLayer.Models.Response.Fleet;
using DataLayer.Models.Response.Repair;
using DataLayer.Models.Response.Service_Manager;
using DataLayer.Models.Response.Users;

namespace BusinessRepository.IServices.IUserManagement
{
    public interface IUser_Management
    {
        /// <summary>
        /// Roles arrive as one string together with the ApplicationUser, and the result is an
        /// API_Response_Data.
        /// </summary>
        Task<API_Response_Data> AssignRoleToUserAsync(string roles, ApplicationUser user);
        Task<Api_Response<Create_User_Response>> CreateUserWithTokenAsync(Register_User registerUser);
        /// <summary>
        /// The super admin is read either through the update request or, with GetuserbyIdnew, by
        /// plain id.
        /// </summary>
        Task<superadmins> GetuserbyId(SuperadminUpdateRequest updateRequest);
        Task<superadmins> GetuserbyIdnew(int id);
        Task<superadmins> Updateuserbyid(SuperadminUpdateRequest request);
        Task<User_Creation> CreateUserDetails(User_Response userResponse, string domainname);
        Task<User_Creation> Createfleet(Service_Request userResponse, string domainname);
        Task<User_Creation> Createservice(Service_Request userResponse, string domainname);
        /// <summary>
        /// Each paged list takes a User_GetallId request and returns its rows with an int count as
        /// an unnamed tuple.
        /// </summary>
        Task<(List<Get_Driver>, int)> GetAllUsersAsync(User_GetallId user_GetallId, string domainname);
        Task<(List<Get_AllFleet>, int)> GetAllfleetAsync(User_GetallId user_GetallId, string domainname);
        Task<(List<Get_ServiceManager>, int)> GetAllUsersservice(User_GetallId user_GetallId, string domainname);
        Task<User_Creation> GetUserDetailById(User_Request user_Request, string domainname);
        Task<User_Creation> UpdateUserAsync(User_Update user, string domainname);
        Task<User_Creation> Updatefleet(Update_ServiceFleet user, string domainname);
        Task<User_Creation> Updateservice(Update_ServiceFleet user, string domainname);
        Task<bool> UpdateUserStatus(User_Status user_Status, string domainname);
        Task<bool> DeleteUserAsync(int id, string domainname);
        Task<bool> DeleteFleetAsync(int id, string domainname);
        Task<bool> DeleteServiceAsync(int id, string domainname);
        /// <summary>
        /// Reads a user by user id and role id together.
        /// </summary>
        Task<User_Creation> GetByUserIdNormal(int userid, int roleid, string domainname);
        Task<User_Creation> Updateadminprofile(SuperadminUpdateRequest request, string domainname);
        Task<User_Creation> GetByEmailOrPhoneExcluding(string email, string phone, int userId, string domainname);
        Task<User_Creation> UpdateMobileprofile(Update_UserforMobilecs request, string domainname);
        Task<UserWithCompanyDetails> GetMobileUserById(Get_MobileUser user_Request, string domainname);
        Task<IEnumerable<Get_Users>> GetDriverall(string domainname);
        Task<IEnumerable<Get_Users>> GetServicemanager(string domainname);
        Task<IEnumerable<Get_TripUsers>> GetDriver(string domainname);
        Task<(int assignedCount, int unassignedCount)> CountAssignedAndUnassignedStatusAsync(string domainname);
        /// <summary>
        /// Returns seven named counts plus an eighth, unnamed element that is itself a pair. That
        /// pair is read as result.Item8.activeCount and result.Item8.notActiveCount.
        /// </summary>
        Task<(int totalCount, int userCount, int adminCount, int driverCount, int trailerCount, int forkliftCount, int otherCount, (int activeCount, int notActiveCount))> Fleetdashboard(string domainname);
        /// <summary>
        /// Repair status counts come back as one RepairStatusCounts object next to three ints.
        /// </summary>
        Task<(int totalCount, int einCount, int vinCount, RepairStatusCounts repairStatusCounts)> Servicedashboard(string domainname);
    }
}
