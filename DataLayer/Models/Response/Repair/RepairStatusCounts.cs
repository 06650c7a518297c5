/*
 * Number of repairs in each of three states: pending, in progress and completed.
 */
namespace DataLayer.Models.Response.Repair
{
    public class RepairStatusCounts
    {
        public int pendingCount { get; set; }
        public int inProgressCount { get; set; }
        public int completedCount { get; set; }
    }
}
