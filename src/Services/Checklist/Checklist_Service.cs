/*
 * Implements the checklist operations against a company-specific database. Most methods first ask
 * _databaseConnectionService for a Child_dbcontext built from the domain name, then work on
 * Checklistjsons (a checklist JSON per inspection), Defects (rows of the checklist table),
 * Responses, Inspections and FileUploads. The main write path starts in UpdateSubItemDetail: it
 * patches one response and its checklist JSON row in a transaction, commits, and, when a status
 * was sent, calls UpdateSubItemDetailsAsync. That second step locks the inspection, item and
 * response rows, recomputes overall status counts from the inspection's ck_count JSON through
 * CalculateCountsFromJson, and saves everything in its own transaction. GetInspectionstatus stamps
 * inspection_end_at for status 5, which GetWeeklyInspectionCountsAsync then counts per weekday.
 */
using DataLayer.Models.CheckList;
using BusinessRepository.IServices.IChecklist;
using DataLayer.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using DataLayer.Models.Request.Checklist;
using DataLayer.Models.Request.Company;
using DataLayer.Models.Response.Company;
using DataLayer.Models.Child.Inspection;
using Microsoft.EntityFrameworkCore;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Inspection;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using DataLayer.Models.Master.Company;
using DataLayer.Models.API_Template;
using BusinessRepository.IServices.IData;
using DataLayer.Models.Child.Mob_Notification;
using DataLayer.Models.Notifications;
using BusinessRepository.IServices.INotification;

namespace BusinessRepository.Services.Checklist
{
    public partial class Checklist_Service : IChecklist_Service
    {
        /// <summary>
        /// Returns the ck_json of the first Checklistjsons row for the reference id, typed as
        /// object. The context is created before the id is checked, so an empty id still resolves a
        /// context before the ArgumentException is thrown.
        /// </summary>
        public async Task<object> Getmaster(string inspRefId, string domainname)
        {
            var context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            // Validate inspection reference ID
            if (string.IsNullOrEmpty(inspRefId))
            {
                throw new ArgumentException("Inspection ID must be provided", nameof(inspRefId));
            }

            // Fetch the master data based on inspection ID
            var master = await context.Checklistjsons
                .Where(x => x.inspection_id == inspRefId)
                .FirstOrDefaultAsync();

            if (master == null)
            {
                // A missing row raises KeyNotFoundException instead of returning null, so callers
                // must catch it.
                throw new KeyNotFoundException($"Record not found for inspection ID: {inspRefId}");
            }

            return master.ck_json;
        }


        /// <summary>
        /// Two queries share one filter on inspection and ck_id: a COUNT for totalItems, then the
        /// projection into ItemCount. Because they run separately, the count can differ from
        /// items.Count if rows change between them.
        /// </summary>
        public async Task<(List<ItemCount> items, int totalItems)> GetItem(string inspRefId, int ckId, string domainname)
        {
            // Validate input
            if (string.IsNullOrEmpty(inspRefId))
            {
                throw new ArgumentException("Inspection ID must be provided", nameof(inspRefId));
            }

            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            try
            {
                // Get base query with AsNoTracking for better performance
                var baseQuery = _context.Defects
                    .AsNoTracking()
                    .Where(u => u.inspection_id == inspRefId && u.ck_id == ckId);

                // Get total count efficiently
                int totals = await baseQuery.CountAsync();

                // Query for items with explicit error handling
                var items = await baseQuery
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

                return (items, totals);
            }
            catch (Exception ex)
            {
                // Any failure inside the try is rethrown as InvalidOperationException with the
                // original as InnerException, so callers looking for database exceptions must
                // check the inner one. The argument check above runs outside the try and stays
                // unwrapped.
                throw new InvalidOperationException("Failed to retrieve items", ex);
            }
        }


        /// <summary>
        /// Lists every Responses row for one item of the inspection, filtered by item_id only and
        /// not by ck_id. Item_Name is always empty here, and count is just the list length. Unlike
        /// most methods, this one also rejects a whitespace-only id.
        /// </summary>
        public async Task<(List<SubItemDto> items, int count)> GetSubItem(string inspRefId, int itemId, string domainname)
        {
            if (string.IsNullOrWhiteSpace(inspRefId))
                throw new ArgumentException("Inspection ID is required.", nameof(inspRefId));

            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            var items = await _context.Responses
                .Where(u => u.inspection_id == inspRefId && u.item_id == itemId)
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


        /// <summary>
        /// Converts the file to Base64 with ConvertToBase64Async and hands it to a new
        /// Response_Service built from _configuration, along with the file name, inspection id,
        /// CkId and subItemId. fileType, itemId and domainname are not passed on, and no database
        /// context is opened here.
        /// </summary>
        public async Task<string> UploadMedia(
        IFormFile uploadedFiles,
        string fileType,
        string inspRefId,
        int CkId,
        int itemId,
        int subItemId,
        string domainname)
        {
            // A null or zero-length file throws, but an empty Base64 result returns a message
            // string instead, so callers must check the returned text.
            if (uploadedFiles == null || uploadedFiles.Length == 0)
                throw new ArgumentException("No file uploaded.");

            string base64String = await ConvertToBase64Async(uploadedFiles);

            if (string.IsNullOrEmpty(base64String))
                return "Base64 String is null";

            var responseService = new Response_Service(_configuration);

            await responseService.UploadFilesAsync(
                base64String,
                uploadedFiles.FileName,
                inspRefId,
                CkId,
                subItemId
            );

            // On success the whole encoded file is returned, prefixed with "Base64:", so the
            // response grows with the size of the upload.
            return "Base64:" + base64String;
        }


        /// <summary>
        /// Patches one Responses row found by primary key SubItem_id and returns false, with
        /// nothing written, when that row does not exist. Most fields are coalesced: a null DTO
        /// value keeps the stored value, so callers send only the fields that change.
        /// </summary>
        public async Task<bool> UpdateSubItemDetail(SubItemUpdateDtos updateDto, string domainname)
        {
            // Validate input
            if (updateDto == null)
            {
                throw new ArgumentNullException(nameof(updateDto), "Subitem object cannot be null.");
            }

            // Create database context
            var context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            // Find the response by ID
            var response = await context.Responses.FindAsync(updateDto.SubItem_id);
            if (response == null)
            {
                return false;
            }

            // Begin transaction
            using var transaction = await context.Database.BeginTransactionAsync();

            try
            {
                // Update response properties
                response.probable_cause = updateDto.Probable_cause ?? response.probable_cause;
                response.add_info = updateDto.Add_info ?? response.add_info;
                response.milagereading = updateDto.Milagereading ?? response.milagereading;
                response.modified_by = updateDto.Modified_by ?? response.modified_by;
                // modified_at is always set to local time, even when no other field changes.
                response.modified_at = DateTime.Now;
                response.status = updateDto.Status ?? response.status;
                response.status_json = updateDto.Status_json ?? response.status_json;
                response.defect_qty = updateDto.Defectqty ?? response.defect_qty;
                response.ischeck = updateDto.IsCheck ?? response.ischeck;
                response.skip_reason_id = updateDto.skip_reason_id ?? response.skip_reason_id;
                response.skip_reason = updateDto.skip_reason ?? response.skip_reason;
                response.resp_hotspotids = updateDto.Resp_hotspotids ?? response.resp_hotspotids;
                // masterlisttype is stored as its JSON serialization in masterlisttypeid; when it
                // is null, the stored string stays.
                response.masterlisttypeid = (updateDto.masterlisttype != null)
                                        ? JsonConvert.SerializeObject(updateDto.masterlisttype)
                                        : response.masterlisttypeid;
                response.inspcomp_status_id = updateDto.Inspcomp_status_id ?? response.inspcomp_status_id;
                response.inspcomp_description = updateDto.InspcompDescription ?? response.inspcomp_description;

                // Update firstinspect only if passed/current is null
                if (!updateDto.firstinspect.HasValue)
                {
                    // firstinspect becomes true only when the DTO leaves it empty. A value
                    // supplied in the DTO is not copied, so in that case the stored flag stays as
                    // it was.
                    response.firstinspect = true;
                }

                // Optionally update model fields if provided
                var model = await context.Checklistjsons
                     .Where(x => x.id == response.sequence_ck_id && x.inspection_id == response.inspection_id)
                     .FirstOrDefaultAsync();

                // The checklist JSON row is matched by the response's sequence_ck_id and
                // inspection. Only its status_json and skip-reason fields are patched, again
                // keeping stored values where the DTO has nulls.
                if (model != null)
                {
                    model.status_json = updateDto.ModelStatusJson ?? model.status_json;
                    model.skip_reason_id = updateDto.Model_skip_reason_id ?? model.skip_reason_id;
                    model.skip_reason = updateDto.Model_skip_reason ?? model.skip_reason;
                }


                // latest_id is the highest Inspections id and serves only as a gate below: the
                // chained update runs only if at least one inspection row exists.
                var latest_id = await context.Inspections
             .OrderByDescending(x => x.id)
             .Select(x => (int?)x.id)
             .FirstOrDefaultAsync();

                // Save changes
                await context.SaveChangesAsync();
                // Committing here, before the chained call, means the response and model changes
                // stay saved even if UpdateSubItemDetailsAsync later returns false or throws.
                await transaction.CommitAsync();

                // Update JSON only if condition is met
                if (updateDto.Status.HasValue && latest_id.HasValue)
                {
                    // Only the overall counts, the status, the sub-item id and the item id are
                    // copied across; other fields keep SubItemUpdateDto's defaults. The overall
                    // counts are replaced anyway when the inspection has a ck_count JSON.
                    var updateSubItemDto = new SubItemUpdateDto
                    {
                        inspectionRefId = response.inspection_id,
                        overallMinorCount = updateDto.minorcount,
                        overallMajorCount = updateDto.majorcount,
                        overallNoIssuesCount = updateDto.noissuecount,
                        Responsestatus = updateDto.Status,
                        SubItemId = updateDto.SubItemId,
                        ItemId = updateDto.ItemId
                    };

                    await UpdateSubItemDetailsAsync(updateSubItemDto, domainname);
                }

                return true;
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                throw;
            }
        }


        /// <summary>
        /// Second stage of a sub-item update, also callable on its own. It runs in its own
        /// transaction, and when no inspection has the reference id it rolls back and returns
        /// false.
        /// </summary>
        public async Task<bool> UpdateSubItemDetailsAsync(SubItemUpdateDto updateDto, string domainname)
        {
            // Input validation
            if (updateDto == null)
            {
                throw new ArgumentNullException(nameof(updateDto), "SubItemUpdateDto cannot be null");
            }

            if (string.IsNullOrWhiteSpace(updateDto.inspectionRefId))
            {
                throw new ArgumentException("Inspection Reference ID cannot be null or empty", nameof(updateDto.inspectionRefId));
            }

            // Create database context
            var context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            // Begin transaction
            using var transaction = await context.Database.BeginTransactionAsync();

            // Each raw query uses FOR UPDATE, so the selected inspection, checklist and responses
            // rows stay locked until commit or rollback, keeping concurrent updates of one
            // inspection in sequence. FromSqlRaw turns the {0}-style placeholders into parameters.
            try
            {
                // Verify inspection exists and lock for update
                var inspection = await context.Inspections
                    .FromSqlRaw(
                        "SELECT * FROM inspection_data WHERE inspection_id = {0} FOR UPDATE",
                        updateDto.inspectionRefId)
                    .FirstOrDefaultAsync();

                if (inspection == null)
                {
                    await transaction.RollbackAsync();
                    return false;
                }

                // Calculate counts if JSON is provided
                if (!string.IsNullOrEmpty(inspection.ck_count))
                {
                    // When the inspection's ck_count JSON is non-empty, the four overall counts
                    // are recomputed from it and override whatever the caller sent; otherwise the
                    // DTO values are written as given.
                    var (finalMinorCount, finalMajorCount, noIssuesCount, noapplicable) = CalculateCountsFromJson(inspection.ck_count);
                    updateDto.overallMinorCount = finalMinorCount;
                    updateDto.overallMajorCount = finalMajorCount;
                    updateDto.overallNoIssuesCount = noIssuesCount;
                    updateDto.notApplicableGrandTotal = noapplicable;
                }

                // Update inspection record
                inspection.addinfo_minorcount = updateDto.overallMinorCount;
                inspection.addinfo_majorcount = updateDto.overallMajorCount;
                inspection.no_issues_count = updateDto.overallNoIssuesCount;
                // na_count comes from notApplicableGrandTotal, which only the recomputation sets,
                // so without ck_count it holds whatever the caller put in that field.
                inspection.na_count = updateDto.notApplicableGrandTotal;

                // Update checklist record if exists
                var masterJson = await context.Checklistjsons
                    .FirstOrDefaultAsync(s => s.inspection_id == updateDto.inspectionRefId);

                if (masterJson != null && !string.IsNullOrEmpty(masterJson.ck_json))
                {
                    // UpdateCkJsonCounts takes the 21 section totals by position, so their order
                    // here must match its parameter list. The JSON is rewritten only when the row
                    // exists and ck_json is non-empty.
                    masterJson.ck_json = UpdateCkJsonCounts(
                        masterJson.ck_json,
                        updateDto.InteriorTotalCount,
                        updateDto.StdEquipammenttotal,
                        updateDto.Sideviewtotal,
                        updateDto.Sideviewreartotal,
                        updateDto.Fronttotal,
                        updateDto.Reartotal,
                        updateDto.Landingsupportleftsidetotal,
                        updateDto.Landingsupportrightsidetotal,
                        updateDto.Landingsuppoortfronttotal,
                        updateDto.Landingsupportreartotal,
                        updateDto.RoofTotalcount,
                        updateDto.Tyreviewfronttotal,
                        updateDto.Tyreviewreartotal,
                        updateDto.Underchassisviewleftside1total,
                        updateDto.Underchassisviewleftside2total,
                        updateDto.Underchassisviewleftside3total,
                        updateDto.Underchassisviewleftside4total,
                        updateDto.Underchassisviewrightside1total,
                        updateDto.Underchassisviewrightside2total,
                        updateDto.Underchassisviewrightside3total,
                        updateDto.Underchassisviewrightside4total
                    );
                }

                // Update specific checklist item
                var checklist = await context.Defects
                    .FromSqlRaw(
                        "SELECT * FROM checklist WHERE inspection_id = {0} AND ck_id = {1} AND id = {2} FOR UPDATE",
                        updateDto.inspectionRefId,
                        updateDto.CkId,
                        updateDto.ItemId)
                    .FirstOrDefaultAsync();

                // The checklist row is matched by inspection, CkId and ItemId. Its counts and
                // item_json are assigned directly rather than coalesced, so each takes the DTO's
                // value as it is.
                if (checklist != null)
                {
                    checklist.item_json = updateDto.ItemCkJson;
                    checklist.no_issues_count = updateDto.NoIssuesCount;
                    checklist.addinfo_minorcount = updateDto.AddInfoMinorCount;
                    checklist.addinfo_majorcount = updateDto.AddInfoMajorCount;
                    checklist.na_count = updateDto.NotApplicableCount;
                    checklist.nc_count = updateDto.NotCheckedCount;
                }

                // Update response status if provided
                if (updateDto.Responsestatus.HasValue)
                {
                    // The response row is touched only when Responsestatus has a value, and it is
                    // matched by id equal to SubItemId together with inspection and CkId.
                    var response = await context.Responses
                        .FromSqlRaw(
                            "SELECT * FROM responses WHERE inspection_id = {0} AND ck_id = {1} AND id = {2} FOR UPDATE",
                            updateDto.inspectionRefId,
                            updateDto.CkId,
                            updateDto.SubItemId)
                        .FirstOrDefaultAsync();

                    if (response != null)
                    {
                        response.status = updateDto.Responsestatus.Value;
                    }
                }

                // A single SaveChangesAsync writes all changes made by this method, so either all
                // of them are committed or, on an exception, all are rolled back.
                await context.SaveChangesAsync();
                await transaction.CommitAsync();
                return true;
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                throw;
            }
        }


        /// <summary>
        /// Counts statuses 4, 5, 6 and 7 into the no-issues, minor, major and not-applicable totals
        /// across the 21 fixed section arrays of the JSON. It counts at three levels: items, their
        /// Subitems, and each sub-item's hotspots. Sections missing from the JSON are skipped.
        /// Inside a present section, every item needs a Subitems array and every sub-item a
        /// hotspots array, because Count is read on them.
        /// </summary>
        public (int finalMinorCount, int finalMajorCount, int noIssuesCount, int notApplicableGrandTotal) CalculateCountsFromJson(string jsonString)
        {
            // Parse JSON string into an object
            dynamic ck_model = JsonConvert.DeserializeObject(jsonString);

            // Initialize counts
            int noIssuesCount = 0;
            int finalMinorCount = 0;
            int finalMajorCount = 0;
            int notApplicableGrandTotal = 0;

            // 1. Count occurrences in all arrays
            // List of array names to check
            string[] arrayNames = new string[]
            {
            "ck_carinterior",
            "ck_stdequipment",
            "ck_sideview",
            "ck_sideviewrear",
            "ck_frontview",
            "ck_rearview",
            "ck_landingsupportleft",
            "ck_landingsupportright",
            "ck_landingsupportfront",
            "ck_landingsupportrear",
            "ck_roofview",
            "ck_tyreviewfront",
            "ck_tyreviewrear",
            "ck_underchasisviewleft_side1",
            "ck_underchasisviewleft_side2",
            "ck_underchasisviewleft_side3",
            "ck_underchasisviewleft_side4",
            "ck_underchasisviewright_side1",
            "ck_underchasisviewright_side2",
            "ck_underchasisviewright_side3",
            "ck_underchasisviewright_side4"
            };

            // Loop through each array name
            foreach (var arrayName in arrayNames)
            {
                // Check if the array exists
                if (ck_model[arrayName] != null)
                {
                    // Example: a section with one item of status 5, whose two sub-items have
                    // status 4 and 6, the second holding one hotspot of status 5, adds minor 2,
                    // major 1, no-issues 1 and not-applicable 0.
                    var array = ck_model[arrayName];
                    int maxItems = array.Count;

                    // Items
                    for (int i = 0; i < maxItems; i++)
                    {
                        // Each element adds to at most one counter, since the four status values
                        // are distinct, and any other status value is counted nowhere.
                        noIssuesCount += (array[i]["status"] == 4) ? 1 : 0;
                        finalMinorCount += (array[i]["status"] == 5) ? 1 : 0;
                        finalMajorCount += (array[i]["status"] == 6) ? 1 : 0;
                        notApplicableGrandTotal += (array[i]["status"] == 7) ? 1 : 0;

                        // Subitems
                        int maxSubitems = array[i]["Subitems"].Count;
                        for (int j = 0; j < maxSubitems; j++)
                        {
                            noIssuesCount += (array[i]["Subitems"][j]["status"] == 4) ? 1 : 0;
                            finalMinorCount += (array[i]["Subitems"][j]["status"] == 5) ? 1 : 0;
                            finalMajorCount += (array[i]["Subitems"][j]["status"] == 6) ? 1 : 0;
                            notApplicableGrandTotal += (array[i]["Subitems"][j]["status"] == 7) ? 1 : 0;

                            // Hotspots
                            int maxHotspots = array[i]["Subitems"][j]["hotspots"].Count;
                            for (int k = 0; k < maxHotspots; k++)
                            {

                                noIssuesCount += (array[i]["Subitems"][j]["hotspots"][k]["status"] == 4) ? 1 : 0;
                                finalMinorCount += (array[i]["Subitems"][j]["hotspots"][k]["status"] == 5) ? 1 : 0;
                                finalMajorCount += (array[i]["Subitems"][j]["hotspots"][k]["status"] == 6) ? 1 : 0;
                                notApplicableGrandTotal += (array[i]["Subitems"][j]["hotspots"][k]["status"] == 7) ? 1 : 0;
                            }
                        }
                    }
                }
            }

            // The tuple order is minor, major, no-issues, not-applicable, which differs from the
            // declaration order above; UpdateSubItemDetailsAsync deconstructs it by position.
            return (finalMinorCount, finalMajorCount, noIssuesCount, notApplicableGrandTotal);
        }


        /// <summary>
        /// Lists every inspection whose status equals queryParameters.Type. No other request field
        /// is used, and all matches are returned. The inner join to Users_ drops inspections whose
        /// user_id has no user row, and the count is a separate query over the same join.
        /// </summary>
        public async Task<(List<inspectionList> items, int count)> GetInspectionListAsync(CompanyRequest queryParameters, string domainname)
        {
            if (queryParameters == null)
                throw new ArgumentNullException(nameof(queryParameters));

            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            var query = from inspection in _context.Inspections
                        join user in _context.Users_ on inspection.user_id equals user.id
                        where inspection.status == queryParameters.Type
                        select inspection;

            var TotalCount = await query.CountAsync();

            var inspections = await query.Select(inspection => new inspectionList
            {
                inspection_id = inspection.id,
                inspection_refid = inspection.inspection_id,
                start_date = inspection.start_mileage,
                vehicle_no = inspection.vehicle_no,
                technician = inspection.create_user,
                customername = inspection.customer_name,
                status = inspection.status,
                inspection_start_at = inspection.created_at,
                latitude = inspection.latitude,
                longitude = inspection.longitude,
                make_type = inspection.make_type,
                model = inspection.model,
                completed_at = inspection.modified_at,
                inspection_end_at = inspection.inspection_end_at,
                saferty_score = inspection.saferty_score,
            }).ToListAsync();

            return (inspections, TotalCount);
        }


        /// <summary>
        /// Looks up by the numeric primary id, not the reference string, and copies user_id into
        /// userId on the returned entity without saving that copy. Returns null when no row
        /// matches.
        /// </summary>
        public async Task<Inspection_Creation> GetInspectionById(int insp_id, string domainname)
        {
            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            var response = await _context.Inspections
                .Where(x => x.id == insp_id)
                .FirstOrDefaultAsync();

            if (response == null)
            {
                return null;
            }

            response.userId = response.user_id;

            return response; // Returning the found response
        }



        /// <summary>
        /// Rejects a blank reference id and a null comment but accepts an empty comment. Returns
        /// false when no inspection matches. It also returns false when the comment equals the
        /// stored one, because EF Core then detects no change and SaveChangesAsync reports 0 rows.
        /// </summary>
        public async Task<bool> UpdateOverallCommentAsync(string inspectionRefId, string newComment, string domainname)
        {
            // Input validation
            if (string.IsNullOrWhiteSpace(inspectionRefId))
            {
                throw new ArgumentException("Inspection Reference ID is required", nameof(inspectionRefId));
            }
            if (newComment == null)
            {
                throw new ArgumentNullException(nameof(newComment), "New comment cannot be null");
            }

            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            try
            {
                // Find inspection by refid
                Inspection_Creation inspection = await _context.Inspections
                    .FirstOrDefaultAsync(x => x.inspection_id == inspectionRefId);

                if (inspection == null)
                {
                    return false;
                }

                // Update the comment
                inspection.overall_comment = newComment;

                // Save changes
                int affectedRows = await _context.SaveChangesAsync();
                return affectedRows > 0; // Return true only if changes were saved
            }
            catch (Exception ex)
            {
                // Query and save failures are wrapped in ApplicationException. Errors from
                // creating the context happen before the try and pass through unwrapped.
                throw new ApplicationException("Failed to update comment", ex);
            }
        }


        /// <summary>
        /// Needs three rows: the inspection and the first Referencelog row for the reference id,
        /// then the Checklistjsons row named by that log's checklist_json_id. If any is missing the
        /// result is null. Otherwise the returned inspection carries that JSON row's id and ck_json
        /// in ModelCkjsonId and ModelCkjson.
        /// </summary>
        public async Task<Inspection_Creation> GetInspectionchheckId(string insp_id, string domainname)
        {
            if (string.IsNullOrWhiteSpace(insp_id))
            {
                throw new ArgumentNullException(nameof(insp_id), "Inspection ID cannot be null or empty.");
            }

            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            var response = await _context.Inspections
                .Where(x => x.inspection_id == insp_id)
                .FirstOrDefaultAsync();

            var referenceLog = await _context.Referencelog
                .Where(x => x.inspection_id == insp_id)
                .FirstOrDefaultAsync();

            if (referenceLog == null || response == null)
            {
                return null;
            }

            var Checklistjson = await _context.Checklistjsons
                .Where(x => x.id == referenceLog.checklist_json_id && x.inspection_id == referenceLog.inspection_id)
                .FirstOrDefaultAsync();

            if (Checklistjson == null)
            {
                return null;
            }

            response.ModelCkjsonId = referenceLog.checklist_json_id;
            response.ModelCkjson = Checklistjson.ck_json;

            return response; // Returning the found response
        }

        /// <summary>
        /// inspection_Start must not be null. Its status and modified_by are written to the
        /// matching inspection, and modified_at is set to local time. Only status 5 also stamps
        /// inspection_end_at, the field GetWeeklyInspectionCountsAsync counts on. Returns null when
        /// no inspection matches.
        /// </summary>
        public async Task<Inspection_Creation> GetInspectionstatus(Inspection_Start inspection_Start, string domainname)
        {
            var _context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            var response = await _context.Inspections
             .Where(i => i.inspection_id == inspection_Start.inspection_id)
             .FirstOrDefaultAsync();

            if (response != null)
            {
                response.modified_at = DateTime.Now;

                DateTime currentDate = DateTime.Now; // Store the current date in a variable

                if (inspection_Start.status == 5)
                {
                    response.status = inspection_Start.status;
                    response.modified_by = inspection_Start.modified_by;
                    response.inspection_end_at = currentDate; // Assign the modified_at date
                }
                else
                {
                    response.status = inspection_Start.status;
                    response.modified_by = inspection_Start.modified_by;
                }
                // Marking the entry Modified makes SaveChangesAsync update every column of the
                // row, not only the ones that changed.
                _context.Entry(response).State = EntityState.Modified;
                await _context.SaveChangesAsync();

                return response;
            }

            return null;
        }


        /// <summary>
        /// Deletes the FileUploads row whose id equals file_id and returns true, or returns false
        /// when no such row exists. The lookup uses synchronous FirstOrDefault, so the thread
        /// blocks during that query.
        /// </summary>
        public async Task<bool> DeleteMediaFile(Delete_Image delete_Image, string domainname)
        {
            var context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainname);

            var deletemediaFile = context.FileUploads.FirstOrDefault(i => i.id == delete_Image.file_id);

            if (deletemediaFile != null)
            {
                context.FileUploads.Remove(deletemediaFile);
                await context.SaveChangesAsync();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts status-5 inspections per weekday by inspection_end_at, for the current
        /// Monday-to-Sunday week and the week before, and returns two seven-key dictionaries named
        /// currentWeek and lastWeek.
        /// </summary>
        public async Task<object> GetWeeklyInspectionCountsAsync(string domainName)
        {
            var context = await _databaseConnectionService.CreateCompanyDbContextAsync(domainName);
            var today = DateTime.Today;
            // DayOfWeek numbers Sunday as 0 and Saturday as 6. The Monday offset adds 1 on other
            // days and -6 on Sunday: Wednesday gives -3 + 1 = -2 days, Monday gives 0, and Sunday
            // gives -6, which is the Monday before it.
            int daysSinceMonday = (int)today.DayOfWeek;

            // Get this week's Monday
            DateTime thisWeekMonday = today.AddDays(-daysSinceMonday + (today.DayOfWeek == DayOfWeek.Sunday ? -6 : 1));

            // Define week ranges
            DateTime currentWeekStart = thisWeekMonday;
            // The week ends on Sunday. The query adds one day to each end and uses a strict upper
            // bound, so all of Sunday is included but the following midnight is not.
            DateTime currentWeekEnd = currentWeekStart.AddDays(6);
            DateTime lastWeekStart = currentWeekStart.AddDays(-7);
            DateTime lastWeekEnd = lastWeekStart.AddDays(6);

            // Query valid inspections for both weeks
            var inspections = await context.Inspections
                .Where(i => i.status == 5 && i.inspection_end_at.HasValue &&
                    ((i.inspection_end_at.Value >= currentWeekStart && i.inspection_end_at.Value < currentWeekEnd.AddDays(1)) ||
                     (i.inspection_end_at.Value >= lastWeekStart && i.inspection_end_at.Value < lastWeekEnd.AddDays(1))))
                .Select(i => new {
                    i.id,
                    inspection_end_at = i.inspection_end_at.Value.Date // Cache the date component
                })
                .ToListAsync();

            // Initialize counts with all days set to 0
            var days = new[] {
        DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday,
        DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday
    }.ToDictionary(day => day.ToString(), day => 0);

            // Both counters are copies of the zeroed dictionary, so each week is counted
            // separately and every day appears even when it has no inspections.
            var currentCounts = new Dictionary<string, int>(days);
            var lastCounts = new Dictionary<string, int>(days);

            // Precompute dates for current and last week
            var currentWeekDates = days.ToDictionary(
                day => day.Key,
                day => GetDateForDayOfWeek(currentWeekStart, Enum.Parse<DayOfWeek>(day.Key)));

            // currentWeekDates takes each day's date from GetDateForDayOfWeek applied to the week
            // start. Last week's dates are those same dates moved back seven days, under the same
            // day-name keys.
            var lastWeekDates = currentWeekDates.ToDictionary(
                pair => pair.Key,
                pair => pair.Value.AddDays(-7));

            // Pre-match inspections to days using dictionary lookups
            foreach (var inspection in inspections)
            {
                // Check if date matches any day in current week
                foreach (var day in days.Keys)
                {
                    // Each end date, already reduced to its date part in the query, is compared
                    // with all fourteen dates. Since those dates are distinct, an inspection adds
                    // to at most one counter.
                    if (inspection.inspection_end_at == currentWeekDates[day])
                        currentCounts[day]++;

                    if (inspection.inspection_end_at == lastWeekDates[day])
                        lastCounts[day]++;
                }
            }

            // The result is an anonymous object, so callers receive it as object, and serializers
            // see the property names currentWeek and lastWeek.
            return new { currentWeek = currentCounts, lastWeek = lastCounts };
        }
    }
}
