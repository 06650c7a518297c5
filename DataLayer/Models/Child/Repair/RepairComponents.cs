/*
 * Maps a repair_components row: one part or job of a repair, linked by repair_id, with quantity,
 * prices, status and created and modified stamps.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataLayer.Models.Child.Repair
{
    /// <summary>One part or job of a repair (table "repair_components").</summary>
    [Table("repair_components")]
    public class RepairComponents
    {
        [Key] public int id { get; set; }
        public int repair_id { get; set; }
        public string component_name { get; set; }
        public string description { get; set; }
        public int quantity { get; set; }
        public decimal unit_price { get; set; }
        /// <summary>
        /// total_price is a stored column; this class does not derive it from quantity and
        /// unit_price.
        /// </summary>
        public decimal total_price { get; set; }
        public int status { get; set; }
        public string created_by { get; set; }
        public DateTime? created_at { get; set; }
        public string modified_by { get; set; }
        public DateTime? modified_at { get; set; }
    }
}
