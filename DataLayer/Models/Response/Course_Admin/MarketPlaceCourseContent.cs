/*
 * One content item, by id and name, of the course with CourseId.
 */
namespace DataLayer.Models.Response.Course_Admin
{
    public class MarketPlaceCourseContent
    {
        public int CourseId { get; set; }
        public int ContentId { get; set; }
        public string ContentName { get; set; }
    }
}
