/*
 * Holds the user-management service's ASP.NET Identity user and role managers, hosting environment
 * and e-mail service. It also holds repositories and a context factory that are created for each
 * instance.
 */
using BusinessRepository.Services.Email_Notification;
using DataLayer.Context;
using DataLayer.Models.Authentication.User;
using DataLayer.Repositories.Authentication.User;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Identity;

namespace BusinessRepository.Services.Tutorial.User
{
    public partial class User_Management
    {
        private readonly UserDbContextFactory contextfactory = new UserDbContextFactory();
        private readonly string domainname;
        private readonly int org_id;
        private readonly UserManager<ApplicationUser> _userManager;
        private readonly RoleManager<IdentityRole<int>> _roleManager;
        private readonly IWebHostEnvironment _environment;
        private readonly Email_Notification_Service _account_email_Service;
        private readonly User_Repository User_Repository = new User_Repository();
        private readonly User_Repository _contextuser;
        private readonly User_Repository _location_Context;
        private readonly Permission_Repository _permission_Repository = new Permission_Repository();
        /// <summary>
        /// Lowercase, dot-prefixed extensions, so an extension must be lowercased before comparison
        /// for ".PNG" to match.
        /// </summary>
        private static readonly string[] photoExtensions = { ".png", ".jpg", ".jpeg" };

        public User_Management(UserManager<ApplicationUser> userManager, RoleManager<IdentityRole<int>> roleManager,
            IWebHostEnvironment environment, Email_Notification_Service account_email_Service)
        {
            _userManager = userManager;
            _roleManager = roleManager;
            _environment = environment;
            _account_email_Service = account_email_Service;
            // _contextuser and _location_Context point to the same User_Repository object, so all
            // three names share one repository and its state. Field initializers run before this
            // body, so that object already exists here.
            _contextuser = _location_Context = User_Repository;
        }
    }
}
