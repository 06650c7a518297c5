using Microsoft.AspNetCore.Http;

namespace DataLayer.Models.Request.User
{
    /// <summary>An uploaded profile photo.</summary>
    public class Photo_Request
    {
        public IFormFile File { get; set; }
    }
}
