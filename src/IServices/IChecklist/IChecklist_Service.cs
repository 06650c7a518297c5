/*
 * Declares the per-company checklist operations that Checklist_Service implements. They cover
 * reading an inspection's stored checklist JSON, its items and its sub-items, updating answers and
 * overall counts, changing status and comment, handling media and counting inspections per week.
 * Every method takes a domain name as its last parameter, and most implementations use it to open
 * that company's database context.
 */
using BusinessRepository.Services.Checklist;
using DataLayer.Models.Child.Inspection;
using DataLayer.Models.CheckList;
using DataLayer.Models.Request.Checklist;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Inspection;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BusinessRepository.IServices.IChecklist
{
    public interface IChecklist_Service
    {
        Task<object> Getmaster(string inspRefId, string domainname);
        Task<(List<ItemCount> items, int totalItems)> GetItem(string inspRefId, int ckId, string domainname);
        Task<(List<SubItemDto> items, int count)> GetSubItem(string inspRefId,int itemid, string domainname);
        /// <summary>
        /// The implementation takes the wider SubItemUpdateDto, recomputes overall counts from the
        /// inspection's ck_count JSON, and writes item, checklist JSON and response changes while
        /// the rows are locked.
        /// </summary>
        Task<bool> UpdateSubItemDetailsAsync(SubItemUpdateDto updateDto, string domainname);
        Task<(List<inspectionList> items, int count)> GetInspectionListAsync(CompanyRequest queryParameters, string domainname);
        Task<Inspection_Creation> GetInspectionById(int insp_id, string domainname);
        Task<bool> UpdateOverallCommentAsync(string inspectionRefId, string newComment, string domainname);
        Task<Inspection_Creation> GetInspectionchheckId(string insp_id, string domainname);
        Task<Inspection_Creation> GetInspectionstatus(Inspection_Start inspection_Start, string domainname);
        Task<string> UploadMedia(IFormFile files, string fileType, string inspRefId, int CkId, int itemId, int subItemId, string domainname);
        /// <summary>
        /// The implementation takes SubItemUpdateDtos and updates one response by primary key. When
        /// a status is supplied, it commits and then calls UpdateSubItemDetailsAsync.
        /// </summary>
        Task<bool> UpdateSubItemDetail(SubItemUpdateDtos updateDto, string domainname);
        Task<bool> DeleteMediaFile(Delete_Image delete_Image, string domainname);
        Task<object> GetWeeklyInspectionCountsAsync(string domainName);
    }
}
