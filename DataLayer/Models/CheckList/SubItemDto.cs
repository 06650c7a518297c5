/*
 * Carries one sub-item answer of an inspection; besides Item_Name, most fields match columns of
 * Checklist_Response.
 */
namespace DataLayer.Models.CheckList
{
    public class SubItemDto
    {
        public int Id { get; set; }
        public int SubItemId { get; set; }
        public string Item_Name { get; set; }
        public string SubItem_Json { get; set; }
        public string Inspection_Id { get; set; }
        public int CK_Id { get; set; }
        /// <summary>
        /// Status, DefectQty and InspCompStatusId are nullable, so a sub-item without an answer
        /// carries no value rather than zero.
        /// </summary>
        public int? Status { get; set; }
        public int? DefectQty { get; set; }
        public string probableCause { get; set; }
        public string AddiInfo { get; set; }
        public string InspCompDescription { get; set; }
        public string Milagereading { get; set; }
        public int? InspCompStatusId { get; set; }
        public string Masterlisttypeid { get; set; }
        public string Resp_Hotspotids { get; set; }
    }
}
