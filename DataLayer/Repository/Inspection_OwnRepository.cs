/*
 * Reads and edits the parts of one inspection through an injected Child_dbcontext: defect items
 * per checklist, sub-item responses per item, and uploaded files. Reads run without tracking and
 * are ordered by id. Edits load the row with tracking and save at once, so each call is its own
 * unit of work. The query object carries the inspection reference and the checklist, item and
 * sub-item ids that select the rows.
 */
using DataLayer.Data;
using DataLayer.IRepository;
using DataLayer.Models.CheckList;
using DataLayer.Models.Child.Inspection;
using DataLayer.Models.Equipment;
using DataLayer.Models.Request.Checklist;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace DataLayer.Repository
{
    /// <summary>Checklist items, sub-item answers and media of an own driver's inspection.</summary>
    public class Inspection_OwnRepository : IInspection_OwnRepository
    {
        /// <summary>
        /// Supplied by the caller and shared by every method, so its lifetime is managed outside
        /// this class.
        /// </summary>
        private readonly Child_dbcontext _context;

        public Inspection_OwnRepository(Child_dbcontext context)
        {
            _context = context;
        }

        /// <summary>
        /// Items are the Defects rows of one inspection and checklist, projected in the database
        /// into ItemCount along with their per-status counts.
        /// </summary>
        public async Task<(List<ItemCount>, int)> GetItem(equipment_Query queryParam)
        {
            var items = await _context.Defects
                .AsNoTracking()
                .Where(u => u.inspection_id == queryParam.inspRefId && u.ck_id == queryParam.ckId)
                .OrderBy(u => u.id)
                .Select(u => new ItemCount
                {
                    item_id = u.id,
                    ck_item_id = u.ck_item_id,
                    item_json = u.item_json,
                    AddInfoMinorCount = u.addinfo_minorcount,
                    AddInfoMajorCount = u.addinfo_majorcount,
                    NoIssuesCount = u.no_issues_count,
                    NotCheckedCount = u.not_checked_count,
                    NotApplicableCount = u.not_applicable_count
                })
                .ToListAsync();
            // The second value is just the list length because no paging is applied; an empty
            // match gives an empty list and 0.
            return (items, items.Count);
        }

        public async Task<(List<SubItemDto>, int)> GetSubItem(equipment_Query queryParam)
        {
            // Selects the responses of one inspection and item, ordered by id; the checklist id is
            // not part of this filter, and Item_Name is always set to an empty string.
            var items = await _context.Responses
                .AsNoTracking()
                .Where(u => u.inspection_id == queryParam.inspRefId && u.item_id == queryParam.itemId)
                .OrderBy(u => u.id)
                .Select(u => new SubItemDto
                {
                    Id = u.id,
                    SubItemId = u.subitem_id,
                    Item_Name = "",
                    SubItem_Json = u.subitem_json,
                    Inspection_Id = u.inspection_id,
                    CK_Id = u.ck_id,
                    Status = u.status,
                    DefectQty = u.defect_qty,
                    probableCause = u.probable_cause,
                    AddiInfo = u.add_info,
                    InspCompDescription = u.inspcomp_description,
                    Milagereading = u.milagereading,
                    InspCompStatusId = u.inspcomp_status_id,
                    Masterlisttypeid = u.masterlisttypeid,
                    Resp_Hotspotids = u.resp_hotspotids
                })
                .ToListAsync();
            return (items, items.Count);
        }

        /// <summary>Stores the file (base64) for the inspection, checklist, item and sub-item in data; returns the new file id.</summary>
        public async Task<string> UploadMedia(IFormFile uploadedFiles, string fileType, Dictionary<string, object> data)
        {
            // A null or zero-length file is rejected before anything is read or stored.
            if (uploadedFiles == null || uploadedFiles.Length == 0)
                throw new ArgumentException("No file uploaded.");

            // The whole file is buffered in memory and then stored as base64, which is about a
            // third larger than the raw bytes.
            using var stream = new MemoryStream();
            await uploadedFiles.CopyToAsync(stream);
            // data must hold inspRefId as a string and CkId, itemId and subItemId as boxed ints. A
            // missing key throws KeyNotFoundException, and a value boxed as another type, such as
            // a long, throws InvalidCastException when unboxed.
            var file = new File_Upload
            {
                inspection_id = (string)data["inspRefId"],
                ck_id = (int)data["CkId"],
                item_id = (int)data["itemId"],
                subitem_id = (int)data["subItemId"],
                file_name = uploadedFiles.FileName,
                file_type = fileType,
                file_data = Convert.ToBase64String(stream.ToArray()),
                created_at = DateTime.Now
            };
            _context.FileUploads.Add(file);
            await _context.SaveChangesAsync();
            // Read after SaveChangesAsync, so a database-generated key has already been copied
            // onto file.
            return file.id.ToString();
        }

        /// <summary>Copies the given fields onto the sub-item answer the query names; false when there is none.</summary>
        public async Task<bool> UpdateSubItemDetail(SubItemUpdateDtos updateDto, equipment_Query queryParam)
        {
            // All four ids must match; if more than one row does, only the first one found is
            // updated.
            var response = await _context.Responses.FirstOrDefaultAsync(u =>
                u.inspection_id == queryParam.inspRefId && u.ck_id == queryParam.ckId &&
                u.item_id == queryParam.itemId && u.subitem_id == queryParam.subItemId);
            if (response == null) return false;

            // Each null field keeps its stored value, so a partial update needs only the fields
            // that change.
            response.probable_cause = updateDto.Probable_cause ?? response.probable_cause;
            response.add_info = updateDto.Add_info ?? response.add_info;
            response.milagereading = updateDto.Milagereading ?? response.milagereading;
            response.status = updateDto.Status ?? response.status;
            response.status_json = updateDto.Status_json ?? response.status_json;
            response.defect_qty = updateDto.Defectqty ?? response.defect_qty;
            response.ischeck = updateDto.IsCheck ?? response.ischeck;
            response.skip_reason_id = updateDto.skip_reason_id ?? response.skip_reason_id;
            response.skip_reason = updateDto.skip_reason ?? response.skip_reason;
            response.resp_hotspotids = updateDto.Resp_hotspotids ?? response.resp_hotspotids;
            response.inspcomp_status_id = updateDto.Inspcomp_status_id ?? response.inspcomp_status_id;
            response.inspcomp_description = updateDto.InspcompDescription ?? response.inspcomp_description;
            response.modified_by = updateDto.Modified_by ?? response.modified_by;
            // modified_at is stamped with local time on every update that finds its row, even when
            // no field changed.
            response.modified_at = DateTime.Now;
            await _context.SaveChangesAsync();
            return true;
        }

        /// <summary>False when there is no such file.</summary>
        public async Task<bool> DeleteMediaFile(Delete_Image delete_Image)
        {
            // Loaded with tracking so that Remove can delete it; the delete is saved at once.
            var file = await _context.FileUploads.FirstOrDefaultAsync(f => f.id == delete_Image.file_id);
            if (file == null) return false;
            _context.FileUploads.Remove(file);
            await _context.SaveChangesAsync();
            return true;
        }
    }
}
