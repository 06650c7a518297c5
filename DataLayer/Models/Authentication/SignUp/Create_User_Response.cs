/*
 * Carries the integer id of a user back as a response.
 */
namespace DataLayer.Models.Authentication.SignUp
{
    public class Create_User_Response
    {
        public int Userid { get; set; }
    }
}
