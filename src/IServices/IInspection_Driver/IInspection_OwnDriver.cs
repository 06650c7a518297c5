/*
 * Declares a driver-side set of checklist operations: master, item and sub-item reads, media
 * upload and deletion, sub-item update, comment update and status change. These mirror methods of
 * IChecklist_Service but take no domain name, and they return Inspection_Master where the
 * checklist service returns Inspection_Creation. It adds EmailtoServicemanager, which takes an
 * inspection reference id and returns a bool.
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

namespace BusinessRepository.IServices.IInspection_Driver
{
    public interface IInspection_OwnDriver
    {
        Task<object> Getmaster(string inspRefId);
        Task<(List<ItemCount> items, int totalItems)> GetItem(string inspRefId, int ckId);
        Task<(List<SubItemDto> items, int count)> GetSubItem(string inspRefId,int itemid);
        Task<string> UploadMedia(IFormFile files, string fileType, string inspRefId, int CkId, int itemId, int subItemId);
        Task<bool> UpdateSubItemDetail(SubItemUpdateDtos updateDto);
        Task<DataLayer.Models.Master.Inspection_Driver.Inspection_Master> GetInspectionchheckId(string insp_id);
        Task<bool> UpdateOverallCommentAsync(string inspectionRefId, string newComment);
        Task<bool> DeleteMediaFile(Delete_Image delete_Image);
        Task<DataLayer.Models.Master.Inspection_Driver.Inspection_Master> GetInspectionstatus(Inspection_Start inspection_Start);
        Task<bool> EmailtoServicemanager(string inspectionRefId);
    }
}
