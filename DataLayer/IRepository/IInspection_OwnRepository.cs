using DataLayer.Models.CheckList;
using DataLayer.Models.Equipment;
using DataLayer.Models.Request.Checklist;
using Microsoft.AspNetCore.Http;

namespace DataLayer.IRepository
{
    public interface IInspection_OwnRepository
    {
        Task<(List<ItemCount>, int)> GetItem(equipment_Query queryParam);
        Task<(List<SubItemDto>, int)> GetSubItem(equipment_Query queryParam);
        Task<string> UploadMedia(IFormFile uploadedFiles, string fileType, Dictionary<string, object> data);
        Task<bool> UpdateSubItemDetail(SubItemUpdateDtos updateDto, equipment_Query queryParam);
        Task<bool> DeleteMediaFile(Delete_Image delete_Image);
    }
}
