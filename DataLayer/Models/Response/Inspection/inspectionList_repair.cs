/*
 * An inspection row for repair lists, with counts of minor and major addinfo entries.
 */
namespace DataLayer.Models.Response.Inspection
{
    public class inspectionList_repair
    {
        public int inspection_id { get; set; }
        public string inspection_refid { get; set; }
        public string vehicle_no { get; set; }
        public int? status { get; set; }
        /// <summary>
        /// The counts are plain ints, so they read 0 when unset, never null.
        /// </summary>
        public int addinfo_minorcount { get; set; }
        public int addinfo_majorcount { get; set; }
        public DateTime? created_at { get; set; }
        public DateTime? inspection_end_at { get; set; }
    }
}
