/*
 * Request body naming, by file_id, the image to delete.
 */
namespace DataLayer.Models.Request.Checklist
{
    public class Delete_Image
    {
        public int file_id { get; set; }
    }
}
