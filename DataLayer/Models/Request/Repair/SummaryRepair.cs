/*
 * Records a summary and an optional completion time against the repair with repair_id.
 */
namespace DataLayer.Models.Request.Repair
{
    public class SummaryRepair
    {
        public int repair_id { get; set; }
        public string summary { get; set; }
        public DateTime? completed_at { get; set; }
        public string modified_by { get; set; }
    }
}
