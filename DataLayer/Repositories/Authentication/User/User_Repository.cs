/*
 * Reads and writes tbl_users and superadmins through a new UserDbContext on each call, so no
 * tracked state survives between calls. Creation goes through Add, single reads through Find,
 * edits through Update with a callback that changes the loaded row, and role listings through Page
 * or List, both projecting with Row. The dashboard methods also open an AppDbContext for the given
 * domain name or a company context, and count either in the database or in memory.
 */
using DataLayer.Context;
using DataLayer.Models.Child.User;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Master.Super_admin;
using DataLayer.Models.Master.Trip_Driver;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.User;
using DataLayer.Models.Response.Driver;
using DataLayer.Models.Response.Fleet;
using DataLayer.Models.Response.Repair;
using DataLayer.Models.Response.Service_Manager;
using DataLayer.Models.Response.Users;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Repositories.Authentication.User
{
    /// <summary>
    /// The users' own rows (tbl_users) and the super admins. A user row created for an Identity
    /// user takes that user's id. Drivers and service managers are told apart by their role; every
    /// other role is a fleet user. An update returns the stored row with the email it had before,
    /// so the caller can tell whether the login's email must follow.
    /// </summary>
    public class User_Repository
    {
        /// <summary>
        /// Forwards to GetuserbyIdnew with the request's id; nothing is changed.
        /// </summary>
        public async Task<superadmins> GetuserbyId(SuperadminUpdateRequest request) => await GetuserbyIdnew(request.id);

        public async Task<superadmins> GetuserbyIdnew(int id)
        {
            using var context = new UserDbContext();
            // Read with AsNoTracking; null when no super admin has that id.
            return await context.superadmins.AsNoTracking().FirstOrDefaultAsync(s => s.super_admin_id == id);
        }

        public async Task<superadmins> Updateuserbyid(SuperadminUpdateRequest request)
        {
            using var context = new UserDbContext();
            var admin = await context.superadmins.FirstOrDefaultAsync(s => s.super_admin_id == request.id);
            if (admin == null)
                return null;
            // A null field in the request keeps the stored value, so a caller can send only what
            // changes; an empty string still overwrites.
            admin.name = request.name ?? admin.name;
            admin.email = request.email ?? admin.email;
            admin.phone_number = request.phone_number ?? admin.phone_number;
            admin.adminphoto = request.adminphoto ?? admin.adminphoto;
            // The admin was loaded with tracking, so SaveChangesAsync writes the edited columns of
            // that row.
            await context.SaveChangesAsync();
            return admin;
        }

        public async Task<User_Creation> CreateUserDetails(User_Response request, string domainname)
        {
            // The row's id and UserId are both set to request.UserId, tying the row to that login.
            return await Add(new User_Creation
            {
                id = request.UserId, UserId = request.UserId, name = request.name, Email = request.Email,
                PhoneNumber = request.PhoneNumber, company_Id = request.company_Id, Role = request.Role
            });
        }

        /// <summary>
        /// Fleet users are stored exactly like service managers; only RoleName in the request tells
        /// them apart.
        /// </summary>
        public async Task<User_Creation> Createfleet(Service_Request request, int userId, string domainname) => await Createservice(request, userId, domainname);

        public async Task<User_Creation> Createservice(Service_Request request, int userId, string domainname)
        {
            return await Add(new User_Creation
            {
                id = userId, UserId = userId, name = request.name, Email = request.Email, PhoneNumber = request.PhoneNumber,
                company_Id = request.organization_Id, Role = request.RoleName, ProfilePhoto = request.ProfilePhoto
            });
        }

        /// <summary>
        /// Inserts one row with its id already set and marks the returned object successful; a
        /// failing save throws before Success is set.
        /// </summary>
        private static async Task<User_Creation> Add(User_Creation user)
        {
            using var context = new UserDbContext();
            context.tbl_users.Add(user);
            await context.SaveChangesAsync();
            user.Success = true;
            user.Message = "User created successfully.";
            return user;
        }

        /// <summary>
        /// Drivers are the rows whose Role equals the driver constant; search and paging are
        /// handled by Page.
        /// </summary>
        public async Task<(List<Get_Driver>, int)> GetAllUsersAsync(User_GetallId paging, string domainname) =>
            await Page(u => u.Role == Enumerable.Constant.Driver, paging, Row<Get_Driver>());

        /// <summary>
        /// Fleet users are every role other than driver and service manager, so admins are listed
        /// here too.
        /// </summary>
        public async Task<(List<Get_AllFleet>, int)> GetAllfleetAsync(User_GetallId paging, string domainname) =>
            await Page(u => u.Role != Enumerable.Constant.Driver && u.Role != Enumerable.Constant.ServiceManager, paging, Row<Get_AllFleet>());

        public async Task<(List<Get_ServiceManager>, int)> GetAllUsersservice(User_GetallId paging, string domainname) =>
            await Page(u => u.Role == Enumerable.Constant.ServiceManager, paging, Row<Get_ServiceManager>());

        /// <summary>
        /// An expression rather than a delegate, so EF Core turns the projection into the SELECT; T
        /// must derive from Get_Users and have a parameterless constructor.
        /// </summary>
        private static System.Linq.Expressions.Expression<Func<User_Creation, T>> Row<T>() where T : Get_Users, new() =>
            u => new T { id = u.id, name = u.name, Email = u.Email, PhoneNumber = u.PhoneNumber, Role = u.Role, status = u.status, ProfilePhoto = u.ProfilePhoto };

        private static async Task<(List<T>, int)> Page<T>(System.Linq.Expressions.Expression<Func<User_Creation, bool>> filter, User_GetallId paging,
            System.Linq.Expressions.Expression<Func<User_Creation, T>> select)
        {
            using var context = new UserDbContext();
            var query = context.tbl_users.AsNoTracking().Where(filter);
            // A blank or whitespace search is ignored; otherwise a row matches when the text
            // occurs anywhere in its name, email or phone.
            if (!string.IsNullOrWhiteSpace(paging.Search))
                query = query.Where(u => u.name.Contains(paging.Search) || u.Email.Contains(paging.Search) || u.PhoneNumber.Contains(paging.Search));
            // Ordering by id before paging keeps pages stable. PageNumber 0 becomes 1 and PageSize
            // -5 becomes 10, so page 1 of ten rows is requested; the list and count are what
            // GetPagedAsync returns.
            return await PaginationUtility<T>.GetPagedAsync(query.OrderBy(u => u.id).Select(select),
                paging.PageNumber > 0 ? paging.PageNumber : 1, paging.PageSize > 0 ? paging.PageSize : 10);
        }

        /// <summary>
        /// Looks up by request.id through Find; null when no row has it.
        /// </summary>
        public async Task<User_Creation> GetByIdAsync(User_Request request, string domainname) => await Find(request.id);

        public async Task<User_Creation> GetByUserIdNormal(int userid, int roleid, string domainname) => await Find(userid);

        private static async Task<User_Creation> Find(int id)
        {
            using var context = new UserDbContext();
            // Read without tracking; null when no tbl_users row has this id.
            return await context.tbl_users.AsNoTracking().FirstOrDefaultAsync(u => u.id == id);
        }

        /// <summary>
        /// Null fields in the request keep the stored values; all others overwrite, including empty
        /// strings.
        /// </summary>
        public async Task<User_Creation> UpdateUserAsync(User_Update request, string domainname) => await Update(request.id, u =>
        {
            u.name = request.name ?? u.name;
            u.Email = request.Email ?? u.Email;
            u.PhoneNumber = request.PhoneNumber ?? u.PhoneNumber;
            u.ProfilePhoto = request.ProfilePhoto ?? u.ProfilePhoto;
        });

        /// <summary>
        /// Fleet, service and mobile profile edits all use the same four-field update as
        /// UpdateUserAsync.
        /// </summary>
        public async Task<User_Creation> Updatefleet(Update_ServiceFleet request, string domainname) => await UpdateUserAsync(request, domainname);

        public async Task<User_Creation> Updateservice(Update_ServiceFleet request, string domainname) => await UpdateUserAsync(request, domainname);

        public async Task<User_Creation> UpdateMobileprofile(Update_UserforMobilecs request, string domainname) => await UpdateUserAsync(request, domainname);

        /// <summary>
        /// Edits the tbl_users row that has the super admin's id, mapping email, phone_number and
        /// adminphoto onto the user's columns; the superadmins table is not touched.
        /// </summary>
        public async Task<User_Creation> Updateadminprofile(SuperadminUpdateRequest request, string domainname) => await Update(request.id, u =>
        {
            u.name = request.name ?? u.name;
            u.Email = request.email ?? u.Email;
            u.PhoneNumber = request.phone_number ?? u.PhoneNumber;
            u.ProfilePhoto = request.adminphoto ?? u.ProfilePhoto;
        });

        private static async Task<User_Creation> Update(int id, Action<User_Creation> change)
        {
            using var context = new UserDbContext();
            var user = await context.tbl_users.FirstOrDefaultAsync(u => u.id == id);
            if (user == null)
                return new User_Creation { Message = "User not found.", Success = false };
            // Taken before change runs, so it holds the email stored before this update.
            var previousEmail = user.Email;
            change(user);
            await context.SaveChangesAsync();
            // Set after the save, and the context is disposed on return, so the database keeps the
            // new email while the returned object carries the old one.
            user.Email = previousEmail;
            user.Success = true;
            user.Message = "User updated successfully.";
            return user;
        }

        public async Task<bool> UpdateUserStatus(User_Status request, string domainname)
        {
            using var context = new UserDbContext();
            // One UPDATE statement without loading the row; true only if a row with this id
            // existed.
            return await context.tbl_users.Where(u => u.id == request.id).ExecuteUpdateAsync(s => s.SetProperty(u => u.status, request.status)) > 0;
        }

        public async Task<bool> DeleteUserAsync(int id, string domainname)
        {
            using var context = new UserDbContext();
            // One DELETE statement without loading the row; false when no row had the id.
            return await context.tbl_users.Where(u => u.id == id).ExecuteDeleteAsync() > 0;
        }

        public async Task<User_Creation> GetByEmailOrPhoneExcluding(string email, string phone, int userId, string domainname)
        {
            using var context = new UserDbContext();
            // The row with userId is skipped, so a user's own values never count as a clash. A
            // null email or phone is never matched: with email null and phone set, only the phone
            // is compared, and with both null nothing is found.
            return await context.tbl_users.AsNoTracking()
                .FirstOrDefaultAsync(u => u.id != userId && ((email != null && u.Email == email) || (phone != null && u.PhoneNumber == phone)));
        }

        /// <summary>The user that has this phone number; the admins' own accounts are not counted.</summary>
        public async Task<User_Creation> Isphoneexist(List<string> adminEmails, string phone, string domainname)
        {
            using var context = new UserDbContext();
            // The admin list goes to the database as an IN filter, so a phone held only by admin
            // accounts yields null.
            return await context.tbl_users.AsNoTracking().FirstOrDefaultAsync(u => u.PhoneNumber == phone && !adminEmails.Contains(u.Email));
        }

        /// <summary>The user that has this email; the admins' own accounts are not counted.</summary>
        public async Task<User_Creation> Isemailexist(List<string> adminEmails, string email, string domainname)
        {
            using var context = new UserDbContext();
            // If email is itself in adminEmails, the two conditions contradict each other and the
            // result is always null.
            return await context.tbl_users.AsNoTracking().FirstOrDefaultAsync(u => u.Email == email && !adminEmails.Contains(u.Email));
        }

        public async Task<UserWithCompanyDetails> GetMobileUserById(Get_MobileUser request, string domainname)
        {
            // The user and the company come from two different contexts, so this takes two
            // separate queries.
            var user = await Find(request.id);
            if (user == null)
                return null;
            using var companies = new DataContext();
            // A missing company row leaves CompanyName and DomainName null instead of failing.
            var company = await companies.Companies.AsNoTracking().FirstOrDefaultAsync(c => c.Id == user.company_Id);
            return new UserWithCompanyDetails
            {
                id = user.id, name = user.name, Email = user.Email, PhoneNumber = user.PhoneNumber, Role = user.Role, status = user.status,
                ProfilePhoto = user.ProfilePhoto, CompanyName = company?.CompanyName, DomainName = company?.DomainName
            };
        }

        public async Task<IEnumerable<Get_Users>> GetDriverall(string domainname) => await List(Enumerable.Constant.Driver);

        public async Task<IEnumerable<Get_Users>> GetServicemanager(string domainname) => await List(Enumerable.Constant.ServiceManager);

        /// <summary>
        /// Returns every user with the role, active or not, sorted by name, in the base shape built
        /// by Row.
        /// </summary>
        private static async Task<List<Get_Users>> List(string role)
        {
            using var context = new UserDbContext();
            return await context.tbl_users.AsNoTracking().Where(u => u.Role == role).OrderBy(u => u.name)
                .Select(Row<Get_Users>())
                .ToListAsync();
        }

        /// <summary>The active drivers, to be given a trip.</summary>
        public async Task<IEnumerable<Get_TripUsers>> GetDriver(string domainname)
        {
            using var context = new UserDbContext();
            // Unlike List, only rows whose status is true are returned, sorted by name.
            return await context.tbl_users.AsNoTracking().Where(u => u.Role == Enumerable.Constant.Driver && u.status).OrderBy(u => u.name)
                .Select(u => new Get_TripUsers { id = u.id, name = u.name }).ToListAsync();
        }

        /// <summary>Drivers that have a trip, and drivers that have none.</summary>
        public async Task<(int assignedCount, int unassignedCount)> CountAssignedAndUnassignedStatusAsync(string domainname)
        {
            using var users = new UserDbContext();
            using var trips = new AppDbContext(domainname);
            // Driver ids are loaded into memory first because trips are in another context; the
            // list then goes into the trip query as an IN filter.
            var drivers = await users.tbl_users.Where(u => u.Role == Enumerable.Constant.Driver).Select(u => u.id).ToListAsync();
            // Counts distinct driver ids over all trips, with no filter on trip state. Example: 5
            // drivers and trips for drivers 1, 1 and 2 give 2 assigned and 3 unassigned.
            var assigned = await trips.Trip_Master.Where(t => t.Driverid != null && drivers.Contains(t.Driverid.Value)).Select(t => t.Driverid).Distinct().CountAsync();
            return (assigned, drivers.Count - assigned);
        }

        /// <summary>
        /// Users by role (every user, plain users, admins, drivers) and vehicles by type (trailers,
        /// forklifts, others) and by status (active or not).
        /// </summary>
        public async Task<(int totalCount, int userCount, int adminCount, int driverCount, int trailerCount, int forkliftCount, int otherCount, (int activeCount, int notActiveCount))> Fleetdashboard(string domainname)
        {
            using var users = new UserDbContext();
            using var vehicles = new AppDbContext(domainname);
            // A null Role is keyed as an empty string, so those users add to totalCount but to no
            // named role.
            var roles = await users.tbl_users.GroupBy(u => u.Role).Select(g => new { g.Key, Count = g.Count() }).ToDictionaryAsync(g => g.Key ?? "", g => g.Count);
            // Types are lowercased before grouping, so Trailer and TRAILER both count under
            // trailer.
            var types = await vehicles.Vehicle_Creation.GroupBy(v => v.Vehicle_Type.ToLower()).Select(g => new { g.Key, Count = g.Count() }).ToDictionaryAsync(g => g.Key ?? "", g => g.Count);
            var active = await vehicles.Vehicle_Creation.CountAsync(v => v.Status == true);
            // Example: 10 vehicles with 3 trailers and 2 forklifts give otherCount 5; with 6
            // active the pair is (6, 4), since a null or false Status counts as not active.
            int trailers = types.GetValueOrDefault("trailer"), forklifts = types.GetValueOrDefault("forklift"), vehicleCount = types.Values.Sum();
            // userCount reads the literal role User, while admins and drivers use the shared
            // constants.
            return (roles.Values.Sum(), roles.GetValueOrDefault("User"), roles.GetValueOrDefault(Enumerable.Constant.Admin), roles.GetValueOrDefault(Enumerable.Constant.Driver),
                trailers, forklifts, vehicleCount - trailers - forklifts, (active, vehicleCount - active));
        }

        /// <summary>
        /// Repairs: all of them, those of equipment without a vehicle number (EIN) and those of a
        /// vehicle (VIN), and their counts by status (1 pending, 2 in progress, 3 completed).
        /// </summary>
        public async Task<(int totalCount, int einCount, int vinCount, RepairStatusCounts repairStatusCounts)> Servicedashboard(string domainname)
        {
            using var context = DataLayer.Data.Child_dbcontext.Create();
            // Only the vehicle number and status are fetched; all counting is then done in memory
            // over that list.
            var repairs = await context.Repairs.AsNoTracking().Select(r => new { r.vehicle_no, r.status }).ToListAsync();
            // A repair counts as VIN when vehicle_no is non-empty; a null or empty vehicle_no
            // counts as EIN.
            var vin = repairs.Count(r => !string.IsNullOrEmpty(r.vehicle_no));
            var counts = new RepairStatusCounts
            {
                pendingCount = repairs.Count(r => r.status == 1),
                inProgressCount = repairs.Count(r => r.status == 2),
                completedCount = repairs.Count(r => r.status == 3)
            };
            // A repair whose status is outside 1 to 3 is in totalCount but in none of the status
            // counts.
            return (repairs.Count, repairs.Count - vin, vin, counts);
        }
    }
}
