/*
 * Adds nothing to User_Update; it gives service and fleet updates their own type.
 */
namespace DataLayer.Models.Request.User
{
    public class Update_ServiceFleet : User_Update
    {
    }
}
