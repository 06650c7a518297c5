/*
 * Imports RepairComponents and Repair_Logs; Repair_GetById is one repair with its description,
 * completion time, components and log entries.
 */
using DataLayer.Models.Child.Repair;

namespace DataLayer.Models.Response.Repair
{
    public class Repair_GetById
    {
        public int id { get; set; }
        public string repair_refno { get; set; }
        public string inspection_id { get; set; }
        public int user_id { get; set; }
        public string vehicle_no { get; set; }
        public string description { get; set; }
        public int status { get; set; }
        public DateTime? start_date { get; set; }
        public DateTime? end_date { get; set; }
        public DateTime? completed_at { get; set; }
        /// <summary>
        /// Neither list has an initializer, so both stay null until assigned.
        /// </summary>
        public List<RepairComponents> components { get; set; }
        public List<Repair_Logs> logs { get; set; }
    }
}
