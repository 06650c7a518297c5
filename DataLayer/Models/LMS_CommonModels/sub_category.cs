/*
 * Maps the sub_category table as a key and name pair, a lookup list with no links to other tables
 * in this class.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.LMS_CommonModels
{
    [Table("sub_category")]
    public class sub_category
    {
        [Key]
        public int subCategoryId { get; set; }
        public string name { get; set; }
    }
}
