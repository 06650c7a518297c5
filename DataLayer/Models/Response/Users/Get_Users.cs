/*
 * Base user shape of the list queries; User_Repository projects its rows into this type or a
 * subclass, with status as a non-nullable flag.
 */
namespace DataLayer.Models.Response.Users
{
    /// <summary>A user as the lists show it.</summary>
    public class Get_Users
    {
        public int id { get; set; }
        public string name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Role { get; set; }
        public bool status { get; set; }
        public string ProfilePhoto { get; set; }
    }
}
