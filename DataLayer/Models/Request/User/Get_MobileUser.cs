/*
 * Picks one mobile user by id, as a request body.
 */
namespace DataLayer.Models.Request.User
{
    public class Get_MobileUser
    {
        public int id { get; set; }
    }
}
