using Microsoft.AspNetCore.Identity;

namespace DataLayer.Models.Authentication.User
{
    /// <summary>The Identity user (login) of a user of the product.</summary>
    public class ApplicationUser : IdentityUser<int>
    {
        public int organization_Id { get; set; }
        public string RoleName { get; set; }
    }
}
