/*
 * Maps a courseadmin_purchaseproductdetail row that pairs a course admin id with a coursesub_id.
 * Neither id has a foreign key attribute here.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Course_admin
{
    /// <summary>A product bought by a course admin.</summary>
    [Table("courseadmin_purchaseproductdetail")]
    public class Courseadmin_Purchaseproductdetail
    {
        [Key]
        public int id { get; set; }
        public int course_admin_id { get; set; }
        public int coursesub_id { get; set; }
    }
}
