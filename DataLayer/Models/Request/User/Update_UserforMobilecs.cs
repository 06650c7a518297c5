/*
 * Adds nothing to User_Update; it gives mobile user updates their own type.
 */
namespace DataLayer.Models.Request.User
{
    public class Update_UserforMobilecs : User_Update
    {
    }
}
