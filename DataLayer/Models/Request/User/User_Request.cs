/*
 * Selects one user by id, as a request body.
 */
namespace DataLayer.Models.Request.User
{
    public class User_Request
    {
        public int id { get; set; }
    }
}
