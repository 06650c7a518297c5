/*
 * Request to start an inspection named by its string id, with an optional status.
 */
namespace DataLayer.Models.Request.Checklist
{
    public class Inspection_Start
    {
        public string inspection_id { get; set; }
        public int? status { get; set; }
        public string modified_by { get; set; }
    }
}
