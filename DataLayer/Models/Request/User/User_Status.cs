/*
 * Sets the boolean status of the user with the given id.
 */
namespace DataLayer.Models.Request.User
{
    public class User_Status
    {
        public int id { get; set; }
        public bool status { get; set; }
    }
}
