using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataLayer.Enums;

namespace DataLayer.Models.Master.subplans
{
    /// <summary>The price row of a subscription plan (DBContext sets PriceCreation and SubPlanPriceCreation). Id comes from a HiLo sequence, so snapshots taken before saving carry it.</summary>
    [Table("SubPlanPriceCreation")]
    public class SubPlanPriceCreation
    {
        [Key]
        public int Id { get; set; }
        public int Subscriptionid { get; set; }
        public decimal Subscriptionprize { get; set; }
        public int Tripcount { get; set; }
        public string Clientcode { get; set; }
        public DataState DataState { get; set; }
        public int Versionstate { get; set; }
        public long updatestatus { get; set; }
    }
}
