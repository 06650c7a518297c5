/*
 * Maps a course_price_information row that gives a price and its currency for one
 * CourseBasicInfoId. Price is nullable, so a missing price is null rather than zero.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Master.MarketDetails
{
    [Table("course_price_information")]
    public class Course_Price_Information
    {
        [Key]
        public int Id { get; set; }
        public int CourseBasicInfoId { get; set; }
        public string Currency { get; set; }
        public decimal? Price { get; set; }
    }
}
