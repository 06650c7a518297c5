/*
 * Carries an id, a tutorial GUID, a product id and two status fields: a nullable bool Status and
 * an int status.
 */
namespace DataLayer.Models.Request.Tutorial
{
    public class Update_Status
    {
        public int Id { get; set; }
        public bool? Status { get; set; }
        public Guid tutorial_guid { get; set; }
        public int product_id { get; set; }
        public int status { get; set; }
    }
}
