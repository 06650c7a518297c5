using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.Tutorial
{
    /// <summary>A tutorial page category; pricing plans belong to one.</summary>
    [Table("tutorial_page_category")]
    public class Tutorial_Page_Category
    {
        [Key]
        public int page_id { get; set; }
        public string page_title { get; set; }
    }
}
