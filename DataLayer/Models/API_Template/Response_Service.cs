/*
 * Saves one uploaded inspection file as a base64 text row in the file_uploads table and returns
 * the row's new id. Each call builds and disposes its own SQL Server context from the Default
 * connection string, so calls share no database state.
 */
using DataLayer.Data;
using DataLayer.Models.Child.Inspection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace DataLayer.Models.API_Template
{
    /// <summary>Keeps uploaded inspection media in the file_uploads table of the database "ConnectionStrings:Default" names.</summary>
    public class Response_Service
    {
        private readonly IConfiguration _configuration;

        public Response_Service(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>Stores the base64 content under the inspection, checklist and sub-item; returns the new file id.</summary>
        public async Task<int> UploadFilesAsync(string base64String, string fileName, string inspRefId, int ckId, int subItemId)
        {
            var options = new DbContextOptionsBuilder<Child_dbcontext>()
                .UseSqlServer(_configuration.GetConnectionString("Default"))
                .Options;
            using var context = new Child_dbcontext(options);
            // file_type is the extension, lower-cased and without its dot, so "Photo.JPG" gives
            // "jpg".
            var file = new File_Upload
            {
                inspection_id = inspRefId,
                ck_id = ckId,
                subitem_id = subItemId,
                file_name = fileName,
                file_type = Path.GetExtension(fileName)?.TrimStart('.').ToLowerInvariant(),
                file_data = base64String,
                created_at = DateTime.Now
            };
            context.FileUploads.Add(file);
            await context.SaveChangesAsync();
            // EF Core writes the generated key into file.id during SaveChangesAsync, so the id is
            // only valid after that await.
            return file.id;
        }
    }
}
