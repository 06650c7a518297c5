/*
 * Maps one row of the SubPlanPriceCreation_SNAP table: the fields of a SubPlanPriceCreation row,
 * plus a key of its own and a nullable Addtime.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using DataLayer.Enums;

namespace DataLayer.Models.Master.subplans
{
    /// <summary>A copy of a price row as it was after one change.</summary>
    [Table("SubPlanPriceCreation_SNAP")]
    public class SubPlanPriceCreation_SNAP
    {
        [Key]
        public int Snapid { get; set; }
        /// <summary>
        /// The Id of the copied price row; it is not a key here, so nothing in this class stops
        /// several snapshots from sharing one.
        /// </summary>
        public int Priceid { get; set; }
        public int Subscriptionid { get; set; }
        public decimal Subscriptionprize { get; set; }
        public int Tripcount { get; set; }
        public string Clientcode { get; set; }
        public DataState DataState { get; set; }
        public int Versionstate { get; set; }
        public long updatestatus { get; set; }
        public DateTime? Addtime { get; set; }
    }
}
