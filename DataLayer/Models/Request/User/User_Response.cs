namespace DataLayer.Models.Request.User
{
    /// <summary>A user row to be stored for an existing Identity user.</summary>
    public class User_Response
    {
        public int UserId { get; set; }
        public string name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public int company_Id { get; set; }
        public string Role { get; set; }
    }
}
