/*
 * Request carrying one checklist sub-item's result. The sub-item is addressed by inspection
 * reference, checklist, item and sub-item ids, and the request also holds issue counts and a total
 * for each inspected view of the vehicle.
 */
namespace DataLayer.Models.Request.Checklist
{
    public class SubItemUpdateDto
    {
        /// <summary>
        /// The inspection is named by a string reference, while checklist, item and sub-item use
        /// int ids.
        /// </summary>
        public string inspectionRefId { get; set; }
        public int CkId { get; set; }
        public int ItemId { get; set; }
        public int SubItemId { get; set; }
        /// <summary>
        /// Every count and total is a non-nullable int, so any of them left unset is 0 rather than
        /// null.
        /// </summary>
        public int overallMinorCount { get; set; }
        public int overallMajorCount { get; set; }
        public int overallNoIssuesCount { get; set; }
        public int notApplicableGrandTotal { get; set; }
        /// <summary>
        /// The only nullable number in the class, so a missing response status can be told apart
        /// from 0.
        /// </summary>
        public int? Responsestatus { get; set; }
        /// <summary>
        /// Item checklist data kept as a JSON string, which this class does not parse.
        /// </summary>
        public string ItemCkJson { get; set; }
        public int NoIssuesCount { get; set; }
        public int AddInfoMinorCount { get; set; }
        public int AddInfoMajorCount { get; set; }
        public int NotApplicableCount { get; set; }
        public int NotCheckedCount { get; set; }
        public int InteriorTotalCount { get; set; }
        public int StdEquipammenttotal { get; set; }
        public int Sideviewtotal { get; set; }
        public int Sideviewreartotal { get; set; }
        public int Fronttotal { get; set; }
        public int Reartotal { get; set; }
        public int Landingsupportleftsidetotal { get; set; }
        public int Landingsupportrightsidetotal { get; set; }
        public int Landingsuppoortfronttotal { get; set; }
        public int Landingsupportreartotal { get; set; }
        public int RoofTotalcount { get; set; }
        public int Tyreviewfronttotal { get; set; }
        public int Tyreviewreartotal { get; set; }
        public int Underchassisviewleftside1total { get; set; }
        public int Underchassisviewleftside2total { get; set; }
        public int Underchassisviewleftside3total { get; set; }
        public int Underchassisviewleftside4total { get; set; }
        public int Underchassisviewrightside1total { get; set; }
        public int Underchassisviewrightside2total { get; set; }
        public int Underchassisviewrightside3total { get; set; }
        public int Underchassisviewrightside4total { get; set; }
    }
}
