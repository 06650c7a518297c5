/*
 * Maps an inspection_components row: a named component tied to an inspection by the text
 * inspection_refid, with its condition, remarks, int status and creation time.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Repair
{
    /// <summary>One component checked in an inspection (table "inspection_components").</summary>
    [Table("inspection_components")]
    public class Inspection_Components
    {
        [Key] public int id { get; set; }
        public string inspection_refid { get; set; }
        public string component_name { get; set; }
        public string condition { get; set; }
        public string remarks { get; set; }
        public int status { get; set; }
        public DateTime? created_at { get; set; }
    }
}
