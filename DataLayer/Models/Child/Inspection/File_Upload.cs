/*
 * Maps the file_uploads row that Response_Service.UploadFilesAsync writes: base64 content in
 * file_data, lower-case extension in file_type, and the inspection, ck_id and sub-item it belongs
 * to.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Inspection
{
    [Table("file_uploads")]
    public class File_Upload
    {
        [Key] public int id { get; set; }
        public string inspection_id { get; set; }
        public int ck_id { get; set; }
        public int item_id { get; set; }
        public int subitem_id { get; set; }
        public string file_name { get; set; }
        public string file_type { get; set; }
        public string file_data { get; set; }
        public DateTime? created_at { get; set; }
    }
}
