/*
 * Request to update the course admin named by courseadmin_id, with the same fields as creation and
 * the company id still optional.
 */
namespace DataLayer.Models.Request.Course_Admin
{
    public class Courseadmin_Update
    {
        public int courseadmin_id { get; set; }
        public int? company_id { get; set; }
        public string courseadmin_name { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public bool? email_verified { get; set; }
        public bool? phone_verified { get; set; }
        public bool? status { get; set; }
    }
}
