/*
 * A course row for a list, with its admin's name, category, tags, image, description, highlights,
 * duration, video count and pairs of old and current prices.
 */
namespace DataLayer.Models.Response.Courses_Res
{
    public class Course_Pageresp
    {
        public int courseid { get; set; }
        public int courseadmin_id { get; set; }
        public string course_name { get; set; }
        public string courseadmin_name { get; set; }
        public int? category_id { get; set; }
        /// <summary>
        /// Tags arrive as a list of strings, not one joined string.
        /// </summary>
        public List<string> tags { get; set; }
        public decimal? user_price { get; set; }
        public string courseimage_url { get; set; }
        public decimal? partner_price { get; set; }
        public string description { get; set; }
        public bool? status { get; set; }
        public DateTime? createdat { get; set; }
        public string highlights { get; set; }
        public string duration { get; set; }
        /// <summary>
        /// Prices come in old and current pairs for live, recorded, institution and offline; all
        /// are decimal?, so any of them may be null.
        /// </summary>
        public decimal? oldliveprice { get; set; }
        public decimal? liveprice { get; set; }
        public decimal? oldrecordprice { get; set; }
        public decimal? recordprice { get; set; }
        public decimal? oldinstitutionprice { get; set; }
        public decimal? institution { get; set; }
        public decimal? oldofflineprice { get; set; }
        public decimal? offlineprice { get; set; }
        public int? numberofvideos { get; set; }
    }
}
