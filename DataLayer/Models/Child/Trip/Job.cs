using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Trip
{
    /// <summary>A delivery job behind a trip: Status holds the JSON list of deliveries, Currentstatus the job progress ("Yet to Start", "Completed", ...).</summary>
    [Table("Job")]
    public class Job
    {
        [Key]
        public int Id { get; set; }
        public string Status { get; set; }
        public string Currentstatus { get; set; }
    }
}
