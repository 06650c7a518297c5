/*
 * Carries the email address a user registers with.
 */
namespace DataLayer.Models.Authentication.SignUp
{
    public class Register_User
    {
        public string email { get; set; }
    }
}
