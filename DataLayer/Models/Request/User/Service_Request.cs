namespace DataLayer.Models.Request.User
{
    /// <summary>A fleet or service user to be created with an Identity login.</summary>
    public class Service_Request
    {
        public string name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string RoleName { get; set; }
        public int organization_Id { get; set; }
        public Photo_Request Photo { get; set; }
        public string ProfilePhoto { get; set; }
    }
}
