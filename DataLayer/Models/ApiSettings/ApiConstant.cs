using Microsoft.Extensions.Configuration;

namespace DataLayer.Models.ApiSettings
{
    /// <summary>JWT settings; the start calls Load(configuration) to read them from the "ApiSettings" section.</summary>
    public static class ApiConstant
    {
        public static string SecretKey { get; set; }
        public static string CompanyResume { get; set; } = "";

        public static void Load(IConfiguration configuration)
        {
            SecretKey = configuration["ApiSettings:SecretKey"];
            CompanyResume = configuration["ApiSettings:CompanyResume"] ?? "";
        }
    }
}
