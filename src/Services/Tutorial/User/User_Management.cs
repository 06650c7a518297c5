/*
 * Manages application accounts for a given domain by pairing ASP.NET Core Identity's user and role
 * managers with a domain user repository and a separate location context used for duplicate phone
 * and email checks. Create and update paths share one pattern: collect the emails of active Admin
 * rows, reject a taken phone or email, validate and store an optional photo under the web root,
 * then call the repository and, where needed, the Identity store. Delete paths run the other way:
 * the repository delete must succeed before the Identity user, its role, its permission rows and
 * its planned expiries with their reminders are removed or soft-deleted. Every async method opens
 * a context for the domain name and disposes it on return, and several only forward to the
 * repository. Validation failures come back as a Message on the response object, with Success not
 * set true.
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
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace BusinessRepository.Services.Tutorial.User
{
    public partial class User_Management : IServices.IUserManagement.IUser_Management
    {
        /// <summary>
        /// Checks run in a fixed order: the role exists, the user exists by id, and the user is not
        /// already in the role. The method returns at the first failure with Success not set, so
        /// only a successful AddToRoleAsync yields Success true with Data holding the role name.
        /// </summary>
        public async Task<API_Response_Data> AssignRoleToUserAsync(string roles, ApplicationUser user)
        {
            using var context = contextfactory.CreateContext(domainname);
            var Response = new API_Response_Data();

            var roleExists = await _roleManager.RoleExistsAsync(roles);
            if (!roleExists)
            {
                Response.Message = "role is not exist";
                return Response;
            }
            // The user is reloaded by id rather than using the passed instance, so the role change
            // is applied to the record the user manager returns; an argument whose Id is not in
            // the store stops here.
            var existinguser = await _userManager.FindByIdAsync(user.Id.ToString());
            if(existinguser == null)
            {
                Response.Message = "user is not exist";
                return Response;
            }

            // Checking membership first keeps a repeated call from reaching AddToRoleAsync; a
            // duplicate assignment returns this message with Success still unset.
            if (await _userManager.IsInRoleAsync(existinguser, roles))
            {
                Response.Message = "User is already assigned to the role";
                return Response;

            }
            // AddToRoleAsync reports failure through IdentityResult, which is reduced here to a
            // generic message without the individual error details.
            var idresult = await _userManager.AddToRoleAsync(existinguser, roles);
            if (idresult.Succeeded)
            {
                Response.Success = true;
                Response.Message = $"Role {roles} assigned to user {user.UserName} successfully.";
                Response.Data = roles;
                return Response;
            }
            else
            {
                Response.Message = $"Failed to assign role to user.";
                return Response;
            }
        }

        /// <summary>
        /// Creates an Identity user keyed by email, with email and phone marked as confirmed; an
        /// email already in the store returns "User already exist." and leaves the existing account
        /// untouched.
        /// </summary>
        public async Task<Api_Response<Create_User_Response>> CreateUserWithTokenAsync(Register_User registerUser)
        {
            using var context = contextfactory.CreateContext(domainname);

            var response = new Api_Response<Create_User_Response>();
            var existingUser = await _userManager.FindByEmailAsync(registerUser.email);
            if (existingUser == null)
            {
                var user = new ApplicationUser
                {
                    UserName = registerUser.email,
                    Email = registerUser.email,
                    EmailConfirmed = true,
                    PhoneNumberConfirmed = true
                };

                // CreateAsync without a password argument stores the user with no password hash,
                // so the account cannot sign in with a password until one is added.
                var result = await _userManager.CreateAsync(user);

                if (result.Succeeded)
                {
                    // Only the new Identity key is returned; Identity assigns user.Id during
                    // CreateAsync, so it is read after the call.
                    var userResponse = new Create_User_Response
                    {
                        Userid = user.Id
                    };
                    response.Success = true;
                    response.Message = "User Created successfully.";
                    response.Result = userResponse;

                }
                else
                {
                    response.Message = "Failed to create user.";
                }
            }
            else
            {
                response.Message = "User already exist.";
            }

            return response;
        }

        /// <summary>
        /// Delegates the lookup to User_Repository; the context opened here is disposed when the
        /// method returns and is not passed on.
        /// </summary>
        public async Task<superadmins> GetuserbyId(SuperadminUpdateRequest updateRequest)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await User_Repository.GetuserbyId(updateRequest);
        }

        public async Task<superadmins> GetuserbyIdnew(int id)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await User_Repository.GetuserbyIdnew(id);
        }

        public async Task<superadmins> Updateuserbyid(SuperadminUpdateRequest request)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await User_Repository.Updateuserbyid(request);
        }

        /// <summary>
        /// The domainname parameter shadows the field of the same name, so both the context factory
        /// and the repository receive the caller's value here.
        /// </summary>
        public async Task<User_Creation> CreateUserDetails(User_Response userResponse, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.CreateUserDetails(userResponse, domainname);
        }

        /// <summary>
        /// Registers a fleet-side user. Duplicates are checked against the domain's active Admin
        /// emails, an optional photo is stored, and the Identity user is created with the request
        /// password and role. The repository then writes the fleet record using the new Identity
        /// id.
        /// </summary>
        public async Task<User_Creation> Createfleet(Service_Request userResponse, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var response = new User_Creation();

            // The query runs on the context opened above and returns only emails of rows whose
            // Role is "Admin" and that are not soft-deleted; the same list is handed to both
            // duplicate checks.
            var adminEmails = await context.tbl_Trip_superAdmin
              .Where(sa => sa.Role == "Admin" && sa.IsDeleted == false)
              .Select(sa => sa.Email)
              .ToListAsync();

            // A non-null result from either check means the value is taken and stops the request
            // before any file or account is written. Phone is checked before email, so a request
            // that clashes on both reports the phone.
            var userWithPhone = await _location_Context.Isphoneexist(adminEmails, userResponse.PhoneNumber, domainname);
            if (userWithPhone != null)
            {
                response.Message = "Phone number is already taken.";
                return response;
            }

            var userWithEmail = await _location_Context.Isemailexist(adminEmails, userResponse.Email, domainname);
            if (userWithEmail != null)
            {
                response.Message = "Email is already taken.";
                return response;
            }

            // Photo handling runs only when both the wrapper and its file are present; without a
            // photo, ProfilePhoto keeps whatever value the request already holds.
            if (userResponse.Photo != null && userResponse.Photo.File != null)
            {
                // The GUID prefix gives every stored file a unique name, so two uploads both
                // called photo.png do not overwrite each other. Path.GetFileName strips any
                // directory part the client sent, and the extension checked next is the one the
                // client's name ended with.
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(userResponse.Photo.File.FileName);
                var uploads = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");

                // The extension is lowercased before the lookup, so "PHOTO.JPG" yields ".jpg" and
                // is matched against photoExtensions in that form.
                if (!photoExtensions.Contains(Path.GetExtension(originalFileName).ToLowerInvariant()))
                {
                    response.Message = "Only .png, .jpg, .jpeg formats are allowed.";
                    return response;
                }

                // 500 * 1024 is 512,000 bytes: a file of exactly 512,000 bytes passes and one of
                // 512,001 is rejected.
                if (userResponse.Photo.File.Length > 500 * 1024)
                {
                    response.Message = "Photo Size Must Be Under 500KB!";
                    return response;
                }

                // CreateDirectory also creates any missing parent folders, so the first upload on
                // a fresh web root succeeds.
                if (!Directory.Exists(uploads))
                {
                    Directory.CreateDirectory(uploads);
                }

                var filePath = Path.Combine(uploads, originalFileName);
                // FileMode.Create would overwrite an existing file of the same name, which the
                // GUID prefix makes practically impossible; the using block closes the stream
                // before the path is recorded.
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await userResponse.Photo.File.CopyToAsync(fileStream);
                }
                // The stored value is a web-relative URL under the same folder rather than the
                // physical filePath, so it does not depend on where WebRootPath sits on disk.
                userResponse.ProfilePhoto = "/Controllers/Driver/image/" + originalFileName;
            }

            // organization_Id is set in the initializer and again in the branch below, which maps
            // any value of zero or less to 0: a request with -5 stores 0, while 12 stays 12.
            var user = new ApplicationUser { UserName = userResponse.Email, Email = userResponse.Email, PhoneNumber = userResponse.PhoneNumber, organization_Id = userResponse.organization_Id, RoleName = userResponse.RoleName };

            if (userResponse != null && userResponse.organization_Id > 0)
            {
                user.organization_Id = userResponse.organization_Id;
            }
            else
            {
                user.organization_Id = 0;
            }

            // CreateAsync with a password runs the configured user and password validators; any
            // failure, such as a rejected password, ends here with the generic message.
            var result = await _userManager.CreateAsync(user, userResponse.Password);
            if (result.Succeeded)
            {
                // The role is checked only after the account exists, so a missing role deletes the
                // just-created Identity user again and no account without a role is left behind.
                if (!await _roleManager.RoleExistsAsync(userResponse.RoleName))
                {
                    await _userManager.DeleteAsync(user);
                    response.Message = $"Role {userResponse.RoleName} does not exist.";
                    return response;
                }

                await _userManager.AddToRoleAsync(user, userResponse.RoleName);
                // The repository result becomes the method's result, so its Message and Success
                // decide what the caller sees on the success path.
                return await _contextuser.Createfleet(userResponse, user.Id, domainname);
            }
            else
            {
                response.Message = "Failed to create user.";
                return response;
            }
        }

        /// <summary>
        /// Follows the same steps as Createfleet and differs only in handing the final write to the
        /// repository's Createservice.
        /// </summary>
        public async Task<User_Creation> Createservice(Service_Request userResponse, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var response = new User_Creation();

            var adminEmails = await context.tbl_Trip_superAdmin
              .Where(sa => sa.Role == "Admin" && sa.IsDeleted == false)
              .Select(sa => sa.Email)
              .ToListAsync();

            var userWithPhone = await _location_Context.Isphoneexist(adminEmails, userResponse.PhoneNumber, domainname);
            if (userWithPhone != null)
            {
                response.Message = "Phone number is already taken.";
                return response;
            }

            var userWithEmail = await _location_Context.Isemailexist(adminEmails, userResponse.Email, domainname);
            if (userWithEmail != null)
            {
                response.Message = "Email is already taken.";
                return response;
            }

            if (userResponse.Photo != null && userResponse.Photo.File != null)
            {
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(userResponse.Photo.File.FileName);
                var uploads = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");

                if (!photoExtensions.Contains(Path.GetExtension(originalFileName).ToLowerInvariant()))
                {
                    response.Message = "Only .png, .jpg, .jpeg formats are allowed.";
                    return response;
                }

                if (userResponse.Photo.File.Length > 500 * 1024)
                {
                    response.Message = "Photo Size Must Be Under 500KB!";
                    return response;
                }

                if (!Directory.Exists(uploads))
                {
                    Directory.CreateDirectory(uploads);
                }

                var filePath = Path.Combine(uploads, originalFileName);
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await userResponse.Photo.File.CopyToAsync(fileStream);
                }
                userResponse.ProfilePhoto = "/Controllers/Driver/image/" + originalFileName;
            }

            var user = new ApplicationUser { UserName = userResponse.Email, Email = userResponse.Email, PhoneNumber = userResponse.PhoneNumber, organization_Id = userResponse.organization_Id, RoleName = userResponse.RoleName };

            if (userResponse != null && userResponse.organization_Id > 0)
            {
                user.organization_Id = userResponse.organization_Id;
            }
            else
            {
                user.organization_Id = 0;
            }
            var result = await _userManager.CreateAsync(user, userResponse.Password);
            if (result.Succeeded)
            {
                if (!await _roleManager.RoleExistsAsync(userResponse.RoleName))
                {
                    await _userManager.DeleteAsync(user);
                    response.Message = $"Role {userResponse.RoleName} does not exist.";
                    return response;
                }

                await _userManager.AddToRoleAsync(user, userResponse.RoleName);
                return await _contextuser.Createservice(userResponse, user.Id, domainname);
            }
            else
            {
                response.Message = "Failed to create user.";
                return response;
            }
        }

        /// <summary>
        /// Returns the page of drivers and the total count exactly as the repository computed them;
        /// the tuple is unpacked and rebuilt without change.
        /// </summary>
        public async Task<(List<Get_Driver>, int)> GetAllUsersAsync(User_GetallId user_GetallId, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var (data, totalcount) = await _contextuser.GetAllUsersAsync(user_GetallId, domainname);
            return (data, totalcount);
        }

        public async Task<(List<Get_AllFleet>, int)> GetAllfleetAsync(User_GetallId user_GetallId, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var (data, totalcount) = await _contextuser.GetAllfleetAsync(user_GetallId, domainname);
            return (data, totalcount);
        }

        public async Task<(List<Get_ServiceManager>, int)> GetAllUsersservice(User_GetallId user_GetallId, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var (data, totalcount) = await _contextuser.GetAllUsersservice(user_GetallId, domainname);
            return (data, totalcount);
        }

        public async Task<User_Creation> GetUserDetailById(User_Request user_Request, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetByIdAsync(user_Request, domainname);
        }

        /// <summary>
        /// Updates a user record. Phone and email are checked only when supplied, an optional photo
        /// is stored, and the repository update runs. On success, an email change is mirrored into
        /// the Identity account.
        /// </summary>
        public async Task<User_Creation> UpdateUserAsync(User_Update user, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);

            var adminEmails = await context.tbl_Trip_superAdmin
            .Where(sa => sa.Role == "Admin"  && sa.IsDeleted == false)
            .Select(sa => sa.Email)
            .ToListAsync();

            // A null PhoneNumber skips the duplicate check entirely, so a request without a phone
            // passes this step; the email check below follows the same rule.
            if (user.PhoneNumber != null)
            {
                var userWithPhone = await _location_Context.Isphoneexist(adminEmails, user.PhoneNumber, domainname);
                if (userWithPhone != null)
                {
                    return new User_Creation { Message = "Phone number is already taken.", Success = false };
                }
            }

            if (user.Email != null)
            {
                var userWithEmail = await _location_Context.Isemailexist(adminEmails, user.Email, domainname);
                if (userWithEmail != null)
                {
                    return new User_Creation { Message = "Email is already taken.", Success = false };
                }
            }

            if (user.Photo != null && user.Photo.File != null)
            {
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(user.Photo.File.FileName);
                if (!photoExtensions.Contains(Path.GetExtension(originalFileName).ToLowerInvariant()))
                {
                    return new User_Creation { Message = "Only .png, .jpg, .jpeg formats are allowed.", Success = false };
                }
                var uploadsDir = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");
                if (!Directory.Exists(uploadsDir))
                {
                    Directory.CreateDirectory(uploadsDir);
                }
                var filePath = Path.Combine(uploadsDir, originalFileName);
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await user.Photo.File.CopyToAsync(fileStream);
                }
                user.ProfilePhoto = "/Controllers/Driver/image/" + originalFileName;
            }

            // The repository performs the data update and returns success, the user's Identity id
            // and an email, which the next condition compares with the requested address.
            var result = await _contextuser.UpdateUserAsync(user, domainname);

            if (result.Success && !string.IsNullOrEmpty(user.Email) && user.Email != result.Email)
            {
                var applicationUser = await _userManager.FindByIdAsync(result.UserId.ToString());
                if (applicationUser != null)
                {
                    // UserName is kept equal to Email because accounts here are created with the
                    // email as the user name, so sign-in by name keeps matching the address.
                    applicationUser.Email = user.Email;
                    applicationUser.UserName = user.Email;
                    // Update email-linked fields used by authentication
                    applicationUser.NormalizedEmail = user.Email.ToUpper();
                    // Both normalized fields receive the upper-cased address, which is the form
                    // that lookups by normalized email and user name compare against.
                    applicationUser.NormalizedUserName = user.Email.ToUpper();
                    // Refresh security stamp so any existing auth cookies/tokens are invalidated
                    await _userManager.UpdateSecurityStampAsync(applicationUser);

                    // The repository update above is not undone here, so a failure returns this
                    // message after the domain record already holds the new email.
                    var identityResult = await _userManager.UpdateAsync(applicationUser);
                    if (!identityResult.Succeeded)
                    {
                        return new User_Creation { Message = "Failed to update ApplicationUser email.", Success = false };
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors UpdateUserAsync, but checks phone and email without a null guard and caps the
        /// photo at 512,000 bytes before writing it.
        /// </summary>
        public async Task<User_Creation> Updatefleet(Update_ServiceFleet user, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);

            var adminEmails = await context.tbl_Trip_superAdmin
            .Where(sa => sa.Role == "Admin" && sa.IsDeleted == false)
            .Select(sa => sa.Email)
            .ToListAsync();

            // Phone and email are passed to the location context even when null; what a null value
            // yields is decided inside that context.
            var userWithPhone = await _location_Context.Isphoneexist(adminEmails, user.PhoneNumber, domainname);
            if (userWithPhone != null)
            {
                return new User_Creation { Message = "Phone number is already taken.", Success = false };
            }

            var userWithEmail = await _location_Context.Isemailexist(adminEmails, user.Email, domainname);
            if (userWithEmail != null)
            {
                return new User_Creation { Message = "Email is already taken.", Success = false };
            }

            if (user.Photo != null && user.Photo.File != null)
            {
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(user.Photo.File.FileName);
                if (!photoExtensions.Contains(Path.GetExtension(originalFileName).ToLowerInvariant()))
                {
                    return new User_Creation { Message = "Only .png, .jpg, .jpeg formats are allowed.", Success = false };
                }
                if (user.Photo.File.Length > 500 * 1024)
                {
                    return new User_Creation { Message = "Photo Size Must Be Under 500KB!", Success = false };
                }
                var uploadsDir = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");
                if (!Directory.Exists(uploadsDir))
                {
                    Directory.CreateDirectory(uploadsDir);
                }
                var filePath = Path.Combine(uploadsDir, originalFileName);
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await user.Photo.File.CopyToAsync(fileStream);
                }
                user.ProfilePhoto = "/Controllers/Driver/image/" + originalFileName;
            }

            // The fleet repository update runs only after the checks and upload above have passed,
            // and its result drives the Identity email sync below.
            var result = await _contextuser.Updatefleet(user, domainname);

            if (result.Success && !string.IsNullOrEmpty(user.Email) && user.Email != result.Email)
            {
                var applicationUser = await _userManager.FindByIdAsync(result.UserId.ToString());
                if (applicationUser != null)
                {
                    applicationUser.Email = user.Email;
                    applicationUser.UserName = user.Email;
                    // Update email-linked fields used by authentication
                    applicationUser.NormalizedEmail = user.Email.ToUpper();
                    applicationUser.NormalizedUserName = user.Email.ToUpper();
                    // Refresh security stamp so any existing auth cookies/tokens are invalidated
                    await _userManager.UpdateSecurityStampAsync(applicationUser);

                    var identityResult = await _userManager.UpdateAsync(applicationUser);
                    if (!identityResult.Succeeded)
                    {
                        return new User_Creation { Message = "Failed to update ApplicationUser email.", Success = false };
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Follows the same steps as Updatefleet, with the final write handed to the repository's
        /// Updateservice.
        /// </summary>
        public async Task<User_Creation> Updateservice(Update_ServiceFleet user, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);

            var adminEmails = await context.tbl_Trip_superAdmin
            .Where(sa => sa.Role == "Admin" && sa.IsDeleted == false)
            .Select(sa => sa.Email)
            .ToListAsync();

            var userWithPhone = await _location_Context.Isphoneexist(adminEmails, user.PhoneNumber, domainname);
            if (userWithPhone != null)
            {
                return new User_Creation { Message = "Phone number is already taken.", Success = false };
            }

            var userWithEmail = await _location_Context.Isemailexist(adminEmails, user.Email, domainname);
            if (userWithEmail != null)
            {
                return new User_Creation { Message = "Email is already taken.", Success = false };
            }

            if (user.Photo != null && user.Photo.File != null)
            {
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(user.Photo.File.FileName);
                if (!photoExtensions.Contains(Path.GetExtension(originalFileName).ToLowerInvariant()))
                {
                    return new User_Creation { Message = "Only .png, .jpg, .jpeg formats are allowed.", Success = false };
                }
                if (user.Photo.File.Length > 500 * 1024)
                {
                    return new User_Creation { Message = "Photo Size Must Be Under 500KB!", Success = false };
                }
                var uploadsDir = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");
                if (!Directory.Exists(uploadsDir))
                {
                    Directory.CreateDirectory(uploadsDir);
                }
                var filePath = Path.Combine(uploadsDir, originalFileName);
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await user.Photo.File.CopyToAsync(fileStream);
                }
                user.ProfilePhoto = "/Controllers/Driver/image/" + originalFileName;
            }

            var result = await _contextuser.Updateservice(user, domainname);

            if (result.Success && !string.IsNullOrEmpty(user.Email) && user.Email != result.Email)
            {
                var applicationUser = await _userManager.FindByIdAsync(result.UserId.ToString());
                if (applicationUser != null)
                {
                    applicationUser.Email = user.Email;
                    applicationUser.UserName = user.Email;
                    // Update email-linked fields used by authentication
                    applicationUser.NormalizedEmail = user.Email.ToUpper();
                    applicationUser.NormalizedUserName = user.Email.ToUpper();
                    // Refresh security stamp so any existing auth cookies/tokens are invalidated
                    await _userManager.UpdateSecurityStampAsync(applicationUser);

                    var identityResult = await _userManager.UpdateAsync(applicationUser);
                    if (!identityResult.Succeeded)
                    {
                        return new User_Creation { Message = "Failed to update ApplicationUser email.", Success = false };
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The status change is decided entirely by the repository, and its boolean is returned as
        /// is.
        /// </summary>
        public async Task<bool> UpdateUserStatus(User_Status user_Status, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.UpdateUserStatus(user_Status, domainname);
        }

        /// <summary>
        /// Deletes a driver. The repository delete runs first, and everything else happens only
        /// when it reports true. The method returns true only when the Identity user is deleted as
        /// well.
        /// </summary>
        public async Task<bool> DeleteUserAsync(int id, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var result = await _contextuser.DeleteUserAsync(id, domainname);

            if (result == true)
            {
                // The repository's integer id is used as the Identity key, so both stores must
                // hold the same id for a given user. If no Identity user matches, the method
                // returns false even though the repository delete succeeded.
                var user = await _userManager.FindByIdAsync(id.ToString());
                if (user != null)
                {
                    // The Driver role constant is removed regardless of the RoleName stored on the
                    // account.
                    await _userManager.RemoveFromRoleAsync(user, Enumerable.Constant.Driver);
                    // Permission rows for this user under the instance's org_id are removed only
                    // when RoleExitforUser reports any, and always before the account itself is
                    // deleted.
                    var hasRolePermission = await _permission_Repository.RoleExitforUser(user.Id, org_id);
                    if (hasRolePermission)
                    {
                        await _permission_Repository.deleteuserrolepermission(user.Id, org_id);
                    }
                    var deletresult = await _userManager.DeleteAsync(user);
                    if (deletresult.Succeeded)
                    {
                        if (user is ApplicationUser applicationUser)
                        {
                            // Planned expiries are soft-deleted by flag rather than removed;
                            // ToList loads them immediately so their ids can feed the reminder
                            // query.
                            var getexpirys = context.tbl_Plannedexpiry.Where(x => x.user_id == id && x.IsDeleted == false).ToList();
                            if (getexpirys != null)
                            {
                                var getids = getexpirys.Select(x => x.Plannedexpiry_Id).ToList();
                                // getids.Contains becomes an IN filter over the expiry ids, so
                                // only the active reminders of this user's expiries are loaded; an
                                // empty id list loads none.
                                var getreminders = context.tbl_Plannedexpiry_reminder.Where(x => getids.Contains(x.Plannedexpiry_Id) && x.IsDeleted == false).ToList();

                                foreach (var remindertype in getreminders)
                                {
                                    // Reminders are marked processed as well as deleted, so any
                                    // process that picks up unprocessed reminders skips them.
                                    remindertype.IsProcessed = true;
                                    remindertype.IsDeleted = true;
                                }

                                foreach (var remindertype in getexpirys)
                                {
                                    remindertype.IsDeleted = true;
                                }
                                // A single SaveChanges writes the reminder and expiry flags
                                // together, and the notification email is sent only after they are
                                // saved.
                                context.SaveChanges();

                                await _account_email_Service.SendTruckDeletingCustomEmail(applicationUser, domainname);
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // When the Identity delete fails, the email is still sent, before the
                        // cleanup runs, and the method then reports false.
                        await _account_email_Service.SendTruckDeletingCustomEmail(user, domainname);

                        if (user is ApplicationUser applicationUser)
                        {
                            var getexpirys = context.tbl_Plannedexpiry.Where(x => x.user_id == id && x.IsDeleted == false).ToList();
                            if (getexpirys != null)
                            {
                                var getids = getexpirys.Select(x => x.Plannedexpiry_Id).ToList();
                                var getreminders = context.tbl_Plannedexpiry_reminder.Where(x => getids.Contains(x.Plannedexpiry_Id) && x.IsDeleted == false).ToList();

                                foreach (var remindertype in getreminders)
                                {
                                    remindertype.IsProcessed = true;
                                    remindertype.IsDeleted = true;
                                }

                                foreach (var remindertype in getexpirys)
                                {
                                    remindertype.IsDeleted = true;
                                }
                                context.SaveChanges();
                            }
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the same sequence as DeleteUserAsync, except that the role removed is the user's
        /// own RoleName and no notification email is sent in either branch.
        /// </summary>
        public async Task<bool> DeleteFleetAsync(int id, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var result = await _contextuser.DeleteUserAsync(id, domainname);

            if (result == true)
            {
                var user = await _userManager.FindByIdAsync(id.ToString());
                if (user != null)
                {
                    // RoleName holds the single role the account was created with in Createfleet
                    // or Createservice, so that is the role removed here.
                    await _userManager.RemoveFromRoleAsync(user, user.RoleName);
                    var hasRolePermission = await _permission_Repository.RoleExitforUser(user.Id, org_id);
                    if (hasRolePermission)
                    {
                        await _permission_Repository.deleteuserrolepermission(user.Id, org_id);
                    }
                    // DeleteAsync runs only after the permission rows are removed, so those rows
                    // are gone whichever branch follows.
                    var deletresult = await _userManager.DeleteAsync(user);
                    if (deletresult.Succeeded)
                    {
                        if (user is ApplicationUser applicationUser)
                        {
                            var getexpirys = context.tbl_Plannedexpiry.Where(x => x.user_id == id && x.IsDeleted == false).ToList();
                            if (getexpirys != null)
                            {
                                var getids = getexpirys.Select(x => x.Plannedexpiry_Id).ToList();
                                var getreminders = context.tbl_Plannedexpiry_reminder.Where(x => getids.Contains(x.Plannedexpiry_Id) && x.IsDeleted == false).ToList();

                                foreach (var remindertype in getreminders)
                                {
                                    remindertype.IsProcessed = true;
                                    remindertype.IsDeleted = true;
                                }

                                foreach (var remindertype in getexpirys)
                                {
                                    remindertype.IsDeleted = true;
                                }
                                context.SaveChanges();
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // Expiry cleanup runs here too, so a user whose Identity delete failed
                        // still has expiries and reminders soft-deleted while the method returns
                        // false.
                        if (user is ApplicationUser applicationUser)
                        {
                            var getexpirys = context.tbl_Plannedexpiry.Where(x => x.user_id == id && x.IsDeleted == false).ToList();
                            if (getexpirys != null)
                            {
                                var getids = getexpirys.Select(x => x.Plannedexpiry_Id).ToList();
                                var getreminders = context.tbl_Plannedexpiry_reminder.Where(x => getids.Contains(x.Plannedexpiry_Id) && x.IsDeleted == false).ToList();

                                foreach (var remindertype in getreminders)
                                {
                                    remindertype.IsProcessed = true;
                                    remindertype.IsDeleted = true;
                                }

                                foreach (var remindertype in getexpirys)
                                {
                                    remindertype.IsDeleted = true;
                                }
                                context.SaveChanges();
                            }
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the same sequence as DeleteFleetAsync, for service users.
        /// </summary>
        public async Task<bool> DeleteServiceAsync(int id, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var result = await _contextuser.DeleteUserAsync(id, domainname);

            if (result == true)
            {
                var user = await _userManager.FindByIdAsync(id.ToString());
                if (user != null)
                {
                    await _userManager.RemoveFromRoleAsync(user, user.RoleName);
                    var hasRolePermission = await _permission_Repository.RoleExitforUser(user.Id, org_id);
                    if (hasRolePermission)
                    {
                        await _permission_Repository.deleteuserrolepermission(user.Id, org_id);
                    }
                    var deletresult = await _userManager.DeleteAsync(user);
                    if (deletresult.Succeeded)
                    {
                        if (user is ApplicationUser applicationUser)
                        {
                            var getexpirys = context.tbl_Plannedexpiry.Where(x => x.user_id == id && x.IsDeleted == false).ToList();
                            if (getexpirys != null)
                            {
                                var getids = getexpirys.Select(x => x.Plannedexpiry_Id).ToList();
                                var getreminders = context.tbl_Plannedexpiry_reminder.Where(x => getids.Contains(x.Plannedexpiry_Id) && x.IsDeleted == false).ToList();

                                foreach (var remindertype in getreminders)
                                {
                                    remindertype.IsProcessed = true;
                                    remindertype.IsDeleted = true;
                                }

                                foreach (var remindertype in getexpirys)
                                {
                                    remindertype.IsDeleted = true;
                                }
                                context.SaveChanges();
                            }
                        }
                        return true;
                    }
                    else
                    {
                        if (user is ApplicationUser applicationUser)
                        {
                            var getexpirys = context.tbl_Plannedexpiry.Where(x => x.user_id == id && x.IsDeleted == false).ToList();
                            if (getexpirys != null)
                            {
                                var getids = getexpirys.Select(x => x.Plannedexpiry_Id).ToList();
                                var getreminders = context.tbl_Plannedexpiry_reminder.Where(x => getids.Contains(x.Plannedexpiry_Id) && x.IsDeleted == false).ToList();

                                foreach (var remindertype in getreminders)
                                {
                                    remindertype.IsProcessed = true;
                                    remindertype.IsDeleted = true;
                                }

                                foreach (var remindertype in getexpirys)
                                {
                                    remindertype.IsDeleted = true;
                                }
                                context.SaveChanges();
                            }
                        }
                        return false;
                    }
                }
            }
            return false;
        }

        public async Task<User_Creation> GetByUserIdNormal(int userid, int roleid, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetByUserIdNormal(userid, roleid, domainname);
        }

        /// <summary>
        /// Updates the admin profile with the same duplicate and photo steps as UpdateUserAsync.
        /// This path has no size check, and the photo URL is stored in adminphoto instead of
        /// ProfilePhoto.
        /// </summary>
        public async Task<User_Creation> Updateadminprofile(SuperadminUpdateRequest request, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var adminEmails = await context.tbl_Trip_superAdmin
            .Where(sa => sa.Role == "Admin" && sa.IsDeleted == false)
            .Select(sa => sa.Email)
            .ToListAsync();

            if (request.phone_number != null)
            {
                var userWithPhone = await _location_Context.Isphoneexist(adminEmails, request.phone_number, domainname);
                if (userWithPhone != null)
                {
                    return new User_Creation { Message = "Phone number is already taken.", Success = false };
                }
            }

            if (request.email != null)
            {
                var userWithEmail = await _location_Context.Isemailexist(adminEmails, request.email, domainname);
                if (userWithEmail != null)
                {
                    return new User_Creation { Message = "Email is already taken.", Success = false };
                }
            }

            if (request.Photo != null && request.Photo.File != null)
            {
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(request.Photo.File.FileName);
                if (!photoExtensions.Contains(Path.GetExtension(originalFileName).ToLowerInvariant()))
                {
                    return new User_Creation { Message = "Only .png, .jpg, .jpeg formats are allowed.", Success = false };
                }

                var uploads = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");

                // Ensure the upload directory exists
                if (!Directory.Exists(uploads))
                {
                    Directory.CreateDirectory(uploads);
                }

                var filePath = Path.Combine(uploads, originalFileName);

                // Save the file
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await request.Photo.File.CopyToAsync(fileStream);
                }

                // Set the URL of the saved photo
                request.adminphoto = "/Controllers/Driver/image/" + originalFileName;
            }

            var result = await _contextuser.Updateadminprofile(request, domainname);

            if (result.Success && !string.IsNullOrEmpty(request.email) && request.email != result.Email)
            {
                // The Identity user is found by the id the repository returned, so the email sync
                // follows the admin record the repository actually changed.
                var user = await _userManager.FindByIdAsync(result.UserId.ToString());
                if (user != null)
                {
                    user.Email = request.email;
                    user.UserName = request.email;
                    user.NormalizedEmail = request.email;
                    user.NormalizedUserName = request.email;
                    var identityResult = await _userManager.UpdateAsync(user);
                    if (!identityResult.Succeeded)
                    {
                        return new User_Creation { Message = "Failed to update ApplicationUser email.", Success = false };
                    }
                }
            }

            return result;
        }

        public async Task<User_Creation> GetByEmailOrPhoneExcluding(string email, string phone, int userId, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetByEmailOrPhoneExcluding(email, phone, userId, domainname);
        }

        /// <summary>
        /// Updates a mobile profile. Phone and email are checked when supplied, photos up to 5 MB
        /// are allowed, and the Identity account is not touched; the repository result is returned
        /// directly.
        /// </summary>
        public async Task<User_Creation> UpdateMobileprofile(Update_UserforMobilecs request, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            var adminEmails = await context.tbl_Trip_superAdmin
            .Where(sa => sa.Role == "Admin" && sa.IsDeleted == false)
            .Select(sa => sa.Email)
            .ToListAsync();

            if (request.PhoneNumber != null)
            {
                var userWithPhone = await _location_Context.Isphoneexist(adminEmails, request.PhoneNumber, domainname);
                if (userWithPhone != null)
                {
                    return new User_Creation { Message = "Phone number is already taken.", Success = false };
                }
            }

            if (request.Email != null)
            {
                var userWithEmail = await _location_Context.Isemailexist(adminEmails, request.Email, domainname);
                if (userWithEmail != null)
                {
                    return new User_Creation { Message = "Email is already taken.", Success = false };
                }
            }
            if (request.Photo != null && request.Photo.File != null)
            {
                // The extension is read from the client's file name before the GUID is added,
                // which gives the same value the other methods obtain from the prefixed name.
                var extension = Path.GetExtension(request.Photo.File.FileName).ToLowerInvariant();

                if (!photoExtensions.Contains(extension))
                {
                    return new User_Creation
                    {
                        Message = "Only .png, .jpg, .jpeg formats are allowed.",
                        Success = false
                    };
                }

                // 5 * 1024 * 1024 is 5,242,880 bytes, much larger than the 512,000-byte cap
                // applied by the fleet and service paths.
                if (request.Photo.File.Length > 5 * 1024 * 1024)
                {
                    return new User_Creation
                    {
                        Message = "Photo Size Must Be Under 5MB!",
                        Success = false
                    };
                }

                var uploads = Path.Combine(_environment.WebRootPath, "Controllers/Driver/image");
                if (!Directory.Exists(uploads))
                {
                    Directory.CreateDirectory(uploads);
                }

                // The stored name is built only after both checks pass, so a rejected upload
                // writes no file.
                string originalFileName = Guid.NewGuid() + "_" + Path.GetFileName(request.Photo.File.FileName);
                var filePath = Path.Combine(uploads, originalFileName);

                using (var fileStream = new FileStream(filePath, FileMode.Create))
                {
                    await request.Photo.File.CopyToAsync(fileStream);
                }

                // Set the URL of the saved photo
                request.ProfilePhoto = "/Controllers/Driver/image/" + originalFileName;
            }

            return await _contextuser.UpdateMobileprofile(request, domainname);
        }

        public async Task<UserWithCompanyDetails> GetMobileUserById(Get_MobileUser user_Request, string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetMobileUserById(user_Request, domainname);
        }

        public async Task<IEnumerable<Get_Users>> GetDriverall(string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetDriverall(domainname);
        }

        public async Task<IEnumerable<Get_Users>> GetServicemanager(string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetServicemanager(domainname);
        }

        public async Task<IEnumerable<Get_TripUsers>> GetDriver(string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.GetDriver(domainname);
        }

        /// <summary>
        /// Both counts are computed entirely by the repository and returned as a named tuple.
        /// </summary>
        public async Task<(int assignedCount, int unassignedCount)> CountAssignedAndUnassignedStatusAsync(string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.CountAssignedAndUnassignedStatusAsync(domainname);
        }

        /// <summary>
        /// The dashboard figures are returned exactly as the repository computes them; the nested
        /// tuple carries the active and not-active counts.
        /// </summary>
        public async Task<(int totalCount, int userCount, int adminCount, int driverCount, int trailerCount, int forkliftCount, int otherCount, (int activeCount, int notActiveCount))> Fleetdashboard(string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.Fleetdashboard(domainname);
        }

        public async Task<(int totalCount, int einCount, int vinCount, RepairStatusCounts repairStatusCounts)> Servicedashboard(string domainname)
        {
            using var context = contextfactory.CreateContext(domainname);
            return await _contextuser.Servicedashboard(domainname);
        }

        /// <summary>
        /// Formats a byte count in binary steps of 1024 with up to two decimals: 1536 becomes "1.5
        /// KB" and 500 stays "500 Bytes".
        /// </summary>
        public static string GetReadableFileSize(long bytes)
        {
            string[] suffixes = { "Bytes", "KB", "MB", "GB", "TB" };
            double len = bytes;
            int order = 0;
            // Values below 1024, including negative ones, never enter the loop, so -5 prints "-5
            // Bytes". The loop stops at TB, so 2^50 bytes prints "1024 TB".
            while (len >= 1024 && order < suffixes.Length - 1)
            {
                order++;
                len = len / 1024;
            }
            // The "0.##" format drops trailing zeros, so 2048 prints "2 KB"; the decimal separator
            // follows the current culture.
            return $"{len:0.##} {suffixes[order]}";
        }
    }
}
