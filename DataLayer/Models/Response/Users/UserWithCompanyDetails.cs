namespace DataLayer.Models.Response.Users
{
    /// <summary>A user with the company it belongs to.</summary>
    public class UserWithCompanyDetails : Get_Users
    {
        public string CompanyName { get; set; }
        public string DomainName { get; set; }
    }
}
