/*
 * One marketplace row that joins a course admin's name with one of their courses' name and image.
 */
namespace DataLayer.Models.Response.Course_Admin
{
    public class MarketPlaceCourseAdmin
    {
        public int CourseAdminId { get; set; }
        public int Course_Creation_Id { get; set; }
        public string Course_Admin_Name { get; set; }
        public string Course_Name { get; set; }
        public string CourseImage { get; set; }
        /// <summary>
        /// CourseTypeId is a string here, while MarketPlaceCourseDetail holds it as an int.
        /// </summary>
        public string CourseTypeId { get; set; }
    }
}
