/*
 * Request setting a repair's status code and recording who changed it.
 */
namespace DataLayer.Models.Request.Repair
{
    public class Repair_Status
    {
        public int id { get; set; }
        public int status { get; set; }
        public string modified_by { get; set; }
    }
}
