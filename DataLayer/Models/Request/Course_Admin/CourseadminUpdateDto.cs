namespace DataLayer.Models.Request.Course_Admin
{
    /// <summary>Partial update of a course admin: a null field keeps the stored value.</summary>
    public class CourseadminUpdateDto
    {
        public int courseadminid { get; set; }
        public int? companyid { get; set; }
        public string courseadminname { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public bool? email_verified { get; set; }
        public bool? phone_verified { get; set; }
        public bool? status { get; set; }
    }
}
