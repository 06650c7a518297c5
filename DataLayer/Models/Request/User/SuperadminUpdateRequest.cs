/*
 * Changes to a superadmin's details, with an optional uploaded Photo alongside adminphoto, a photo
 * string.
 */
namespace DataLayer.Models.Request.User
{
    public class SuperadminUpdateRequest
    {
        public int id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string phone_number { get; set; }
        public Photo_Request Photo { get; set; }
        public string adminphoto { get; set; }
    }
}
