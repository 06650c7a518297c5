/*
 * Maps one row of the Subscriptionsubplan_OwnDriver table: a named plan with client code, amount
 * and trip count, plus the DataState and Versionstate fields that the price rows also carry.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataLayer.Enums;

namespace DataLayer.Models.Master.subplans
{
    /// <summary>An own-driver subscription plan; Statuscheck 1 offers it to subscribers.</summary>
    [Table("Subscriptionsubplan_OwnDriver")]
    public class Subscriptionsubplan_OwnDriver
    {
        [Key]
        public int Subid { get; set; }
        public string Subname { get; set; }
        public string Clientcode { get; set; }
        /// <summary>
        /// Amount and Tripcount are nullable, unlike the non-null Subscriptionprize and Tripcount
        /// of SubPlanPriceCreation.
        /// </summary>
        public decimal? Amount { get; set; }
        public int? Tripcount { get; set; }
        public int Statuscheck { get; set; }
        public long Status { get; set; }
        public DataState DataState { get; set; }
        public int Versionstate { get; set; }
    }
}
