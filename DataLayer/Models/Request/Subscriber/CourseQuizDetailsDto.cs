namespace DataLayer.Models.Request.Subscriber
{
    /// <summary>A course of a course admin, as shown to a subscribed user.</summary>
    public class CourseQuizDetailsDto
    {
        public int CourseId { get; set; }
        public int CourseAdminId { get; set; }
        public string CourseName { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public string Duration { get; set; }
        public int? NumberOfVideos { get; set; }
        public string CategoryName { get; set; }
    }
}
