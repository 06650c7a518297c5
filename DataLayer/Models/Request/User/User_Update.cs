namespace DataLayer.Models.Request.User
{
    /// <summary>Changes to a user; a null value leaves the field as it is.</summary>
    public class User_Update
    {
        public int id { get; set; }
        public string name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public Photo_Request Photo { get; set; }
        public string ProfilePhoto { get; set; }
    }
}
