using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BusinessRepository.Services
{
    /// <summary>
    /// Stores uploaded images on local disk. Files go to &lt;RootPath&gt;/&lt;folderName&gt;/&lt;new guid&gt;&lt;ext&gt;;
    /// RootPath is "uploads" under the working directory unless the start calls Configure with an
    /// "ImageStorage:RootPath" setting. The returned string is the file's path relative to the
    /// working directory with forward slashes (as Product_Service.UploadImages returns), or
    /// "ImageStorage:BaseUrl" + "/" + folderName + "/" + file name when a base url is configured.
    /// </summary>
    public static class ImageStorageService
    {
        public static string RootPath { get; set; } = "uploads";

        public static string BaseUrl { get; set; }

        public static void Configure(IConfiguration configuration)
        {
            if (configuration == null)
                return;
            if (!string.IsNullOrWhiteSpace(configuration["ImageStorage:RootPath"]))
                RootPath = configuration["ImageStorage:RootPath"];
            if (!string.IsNullOrWhiteSpace(configuration["ImageStorage:BaseUrl"]))
                BaseUrl = configuration["ImageStorage:BaseUrl"].TrimEnd('/');
        }

        public static async Task<string> SaveImageAsync(IFormFile file, string folderName = "images")
        {
            if (file == null || file.Length == 0)
                return null;

            // Only a plain folder name is accepted, so the file cannot be written outside RootPath.
            folderName = string.IsNullOrWhiteSpace(folderName) ? "images" : folderName.Trim();
            if (folderName != Path.GetFileName(folderName) || folderName == "." || folderName == "..")
                throw new ArgumentException("Invalid folder name.", nameof(folderName));

            string root = Path.IsPathRooted(RootPath) ? RootPath : Path.Combine(Directory.GetCurrentDirectory(), RootPath);
            string directory = Path.Combine(root, folderName);
            Directory.CreateDirectory(directory);

            string fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName)?.ToLowerInvariant();
            using (var stream = new FileStream(Path.Combine(directory, fileName), FileMode.CreateNew))
            {
                await file.CopyToAsync(stream);
            }

            if (!string.IsNullOrEmpty(BaseUrl))
                return BaseUrl + "/" + folderName + "/" + fileName;
            return Path.Combine(RootPath, folderName, fileName).Replace("\\", "/");
        }
    }
}
