/*
 * Request updating one checklist sub-item row named by SubItem_id. It holds the findings, mileage
 * reading, skip reasons, status JSON and issue counts.
 */
namespace DataLayer.Models.Request.Checklist
{
    public class SubItemUpdateDtos
    {
        public int SubItem_id { get; set; }
        public string Child_InspectionRefid { get; set; }
        public int CkId { get; set; }
        public int ItemId { get; set; }
        public int SubItemId { get; set; }
        public string Probable_cause { get; set; }
        public string Add_info { get; set; }
        public string Milagereading { get; set; }
        public string Modified_by { get; set; }
        public int? Status { get; set; }
        public string Status_json { get; set; }
        public int? Defectqty { get; set; }
        public bool? IsCheck { get; set; }
        public int? skip_reason_id { get; set; }
        public string skip_reason { get; set; }
        public string Resp_hotspotids { get; set; }
        /// <summary>
        /// Typed object, so any value can be assigned to it; code that reads it must check its
        /// runtime type.
        /// </summary>
        public object masterlisttype { get; set; }
        public int? Inspcomp_status_id { get; set; }
        public string InspcompDescription { get; set; }
        public bool? firstinspect { get; set; }
        /// <summary>
        /// The model status JSON and model skip reason sit beside Status_json and skip_reason in
        /// the same shape, as separate fields.
        /// </summary>
        public string ModelStatusJson { get; set; }
        public int? Model_skip_reason_id { get; set; }
        public string Model_skip_reason { get; set; }
        /// <summary>
        /// Non-nullable, so a count left unset is 0.
        /// </summary>
        public int minorcount { get; set; }
        public int majorcount { get; set; }
        public int noissuecount { get; set; }
    }
}
