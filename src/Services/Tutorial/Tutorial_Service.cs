/*
 * Reads and writes tutorial rows through `BusinessrepoContext`, creating a new context inside
 * every method, so calls share no state and can run in any order. Failures are caught and reported
 * as null, false, or an empty page instead of exceptions. Removal is a soft delete that sets
 * `IsDeleted`. `GetTutorial` and `UpdateTutorialStatus` skip rows with that flag; the single-row
 * lookups and the paged list do not. The paged list builds one query from filters and then a sort
 * order, and hands it to `PaginationUtility` for counting and slicing.
 */
using BusinessRepository.IServices.ITutorial;
using DataLayer;
using DataLayer.Enums;
using DataLayer.Models.Master.Tutorial;
using DataLayer.Models.LMS_CommonModels;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Tutorial;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Tutorial
{
    /// <summary>
    /// Has no fields, and each method owns the context it creates, so one instance can serve
    /// concurrent requests.
    /// </summary>
    public class Tutorial_Service : ITutorial_Service
    {

        /// <summary>
        /// Copies the request onto a new entity, adds it and saves it, then returns that same
        /// entity object. Any exception, whether it comes from the database or from a null request,
        /// comes back as null.
        /// </summary>
        public async Task<tutorial> CreateTutorialAsync(Tutorial_Request tutorialRequest)
        {
            using BusinessrepoContext context = new();
            try
            {

                // The public identifier is generated here and never taken from the request. It is
                // stored as a string, and the lookups by guid compare against that string.
                string uId = Guid.NewGuid().ToString();
                tutorial _tutorial = new()
                {
                    CourseLevel = tutorialRequest.CourseLevel,
                    tutorial1 = tutorialRequest.tutorial1,
                    Description = tutorialRequest.Description,
                    IsDeleted = tutorialRequest.IsDeleted,
                    publishDate = tutorialRequest.publishDate,
                    Sequance = tutorialRequest.Sequance,
                    Status = tutorialRequest.Status,
                    SubCategoryId = tutorialRequest.SubCategoryId,
                    SubjectId = tutorialRequest.SubjectId,
                    Tags = tutorialRequest.Tags,
                    title = tutorialRequest.title,
                    tutorialGuid = uId,
                    updatedOn = tutorialRequest.updatedOn,
                    publishEndDate = tutorialRequest.publishEndDate,
                    TutorialTypeId = tutorialRequest.TutorialTypeId,
                    ThumbnailImage = tutorialRequest.ThumbnailImage,
                };
                await context.tutorials.AddAsync(_tutorial);
                await context.SaveChangesAsync();
                return _tutorial;
            }
            catch (Exception ex)
            {
                // A null result here cannot be told apart from other failures, because the
                // exception is discarded.
                context.Dispose();
                return null;
            }

        }

        /// <summary>
        /// Loads subject, tutorial type, sub-category and course level along with each row.
        /// `IsDeleted != true` keeps rows whose flag is false or null.
        /// </summary>
        public async Task<IEnumerable<tutorial>> GetTutorial()
        {
            using BusinessrepoContext context = new();
            try
            {
                return await context.tutorials.Include(a => a.SubjectIdNavigation).Include(a => a.TutorialTypeIdNavigation).Include(a => a.SubCategoryIdNavigation).Include(a => a.CourseLevelNavigation).Where(a => a.IsDeleted != true).ToListAsync();
            }
            catch (Exception ex)
            {
                context.Dispose();
                return null;
            }
        }
        public async Task<tutorial> GetByTutorialId(TutorialId tutorialId)
        {
            using BusinessrepoContext context = new();
            try
            {
                // Parsing and re-formatting normalizes the input to the lowercase hyphenated form
                // that `Guid.ToString()` produced at creation. For example, an uppercase or
                // brace-wrapped guid still matches. Malformed or null input throws, and that throw
                // turns into null below.
                var guid = Guid.Parse(tutorialId.tutorial_guid); 
                return await context.tutorials.FirstOrDefaultAsync(a => a.tutorialGuid == guid.ToString());
            }
            catch (Exception ex)
            {
                context.Dispose();
                return null;
            }
        }

        /// <summary>
        /// The entity is built from the request with the key and guid of the stored row the guid
        /// names (null when there is none). `Update` marks every property as modified, so each
        /// column set in the initializer is overwritten with the request's value, nulls included.
        /// </summary>
        public async Task<tutorial> UpdateTutorialAsync(Tutorial_Update tutorial_Update)
        {
            using BusinessrepoContext context = new();
            try
            {
                if (tutorial_Update != null)
                {
                    var stored = await context.tutorials.AsNoTracking().FirstOrDefaultAsync(a => a.tutorialGuid == tutorial_Update.tutorialGuid);
                    if (stored == null) return null;
                    tutorial tutorial = new()
                    {
                        tutorialId = stored.tutorialId,
                        tutorialGuid = stored.tutorialGuid,
                        TutorialTypeId = tutorial_Update.TutorialTypeId,
                        ThumbnailImage = tutorial_Update.ThumbnailImage,
                        CourseLevel = tutorial_Update.CourseLevel,
                        tutorial1 = tutorial_Update.tutorial1,
                        Description = tutorial_Update.Description,
                        IsDeleted = tutorial_Update.IsDeleted,
                        publishDate = tutorial_Update.publishDate,
                        Sequance = tutorial_Update.Sequance,
                        Status = tutorial_Update.Status,
                        SubCategoryId = tutorial_Update.SubCategoryId,
                        SubjectId = tutorial_Update.SubjectId,
                        Tags = tutorial_Update.Tags,
                        title = tutorial_Update.title,
                        updatedOn = tutorial_Update.updatedOn,
                        publishEndDate = tutorial_Update.publishEndDate,
                        IsPublic = tutorial_Update.IsPublic,
                    };
                    context.tutorials.Update(tutorial);
                    await context.SaveChangesAsync();
                    return tutorial;
                }
                else
                {
                    // A null request yields null, the same result as a caught failure.
                    return null;
                }
            }
            catch (Exception ex)
            {
                context.Dispose();
                return null;
            }
        }
        /// <summary>
        /// Returns true only when a non-deleted row with the given guid exists and its new status
        /// is saved. It returns false when no row matches, when the row is soft-deleted, or when an
        /// exception is thrown.
        /// </summary>
        public async Task<bool> UpdateTutorialStatus(Update_Status update_Status)
        {
            using BusinessrepoContext context = new();
            try
            {
                // The guid is compared as a string, so it must match the stored text exactly.
                var result = await context.tutorials.FirstOrDefaultAsync(a => a.tutorialGuid == update_Status.tutorial_guid.ToString() && a.IsDeleted != true);
                if (result != null)
                {
                    result.Status = update_Status.Status?.ToString();
                    context.tutorials.Update(result);
                    await context.SaveChangesAsync();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                context.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Soft delete by numeric key. The row is not checked for being already deleted, so a
        /// second call on the same id still returns true.
        /// </summary>
        public async Task<bool> DeleteTutorialAsync(int id)
        {
            using BusinessrepoContext context = new();
            try
            {
                var result = await context.tutorials.FirstOrDefaultAsync(a => a.tutorialId == id);
                if (result != null)
                {
                    result.IsDeleted = true;
                    context.tutorials.Update(result);
                    await context.SaveChangesAsync();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                context.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Looks up by numeric key with no `IsDeleted` filter and no related entities loaded, so a
        /// soft-deleted row is still returned.
        /// </summary>
        public async Task<tutorial> GetByTutorialIdNormal(int id)
        {
            using BusinessrepoContext context = new();
            try
            { 
                return await context.tutorials.FirstOrDefaultAsync(a => a.tutorialId== id);
            }
            catch (Exception ex)
            {
                context.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Returns one page of tutorials plus the total count. Filters apply first, then sorting,
        /// then paging.
        /// </summary>
        public async Task<(List<tutorial> items, int totalCount)> GettutorialAsync(
            CompanyRequest queryParameters)
        {
            var context = new BusinessrepoContext();
            try
            {
                string keyword = queryParameters.Keyword?.Trim();
                int pageNumber = queryParameters.PageNumber;
                int pageSize = queryParameters.PageSize;
                string status = queryParameters.status;
                string sortBy = queryParameters.sortBy;
                // Only "synono" maps to "0". Every other value, null included, maps to "1", so
                // `type` is never empty and the type filter below always runs.
                string type = queryParameters.type == "synono" ? "0" : "1";
                bool? isPublic = queryParameters.isPublic;

                var query = context.tutorials.Include(a => a.SubjectIdNavigation)
                    .Include(a => a.TutorialTypeIdNavigation)
                    .Include(a => a.SubCategoryIdNavigation)
                    .Include(a => a.CourseLevelNavigation)
                    .AsQueryable();

                if (!string.IsNullOrEmpty(keyword))
                {
                    // A case-insensitive substring match on the title. Rows without a title are
                    // dropped whenever a keyword is given.
                    query = query.Where(x => x.title != null && x.title.ToLower().Contains(keyword.ToLower()));
                }

                if (!string.IsNullOrEmpty(type))
                {
                    // This matches on text containment of the type id, not equality. With "1", ids
                    // 1, 10 and 21 all match; with "0", ids 10 and 20 match.
                    query = query.Where(x => x.TutorialTypeId != null && x.TutorialTypeId.ToString().ToLower().Contains(type.ToLower()));
                }

                // An exact comparison against the raw `status` value, independent of the
                // `statuscurrent` filter below.
                if (!string.IsNullOrEmpty(status))
                    query = query.Where(x => x.Status == status);

                // A `SubCategoryId` of 0 means no sub-category filter.
                if (queryParameters.SubCategoryId != 0)
                    query = query.Where(x => x.SubCategoryId == queryParameters.SubCategoryId);

                if (isPublic.HasValue)
                {
                    if (isPublic.Value)
                    {
                        query = query.Where(x => x.IsPublic == true);
                    }
                    else
                    {
                        // Not public includes rows whose `IsPublic` was never set.
                        query = query.Where(x => x.IsPublic == false || x.IsPublic == null);
                    }
                }
                // Only these four exact values filter anything; any other value leaves the query
                // unchanged. Dates are compared against today's local server date.
                if (!string.IsNullOrEmpty(queryParameters.statuscurrent))
                {
                    if(queryParameters.statuscurrent == "Published")
                    {
                        // Published means status "published" in any letter case with a start date
                        // today or earlier. Rows with no `publishDate` match neither this filter
                        // nor Scheduled.
                        var nowDate = DateOnly.FromDateTime(DateTime.Now);

                        query = query.Where(x =>
                                x.Status != null &&
                                x.Status.ToLower() == "published" &&
                                x.publishDate <= nowDate);
                    }
                    else if(queryParameters.statuscurrent == "Scheduled")
                    {
                        var nowDate = DateOnly.FromDateTime(DateTime.Now);

                        // Same status as Published, but the start date is after today, for example
                        // tomorrow.
                        query = query.Where(x =>
                                x.Status != null &&
                                x.Status.ToLower() == "published" &&
                                x.publishDate > nowDate);
                    }
                    else if (queryParameters.statuscurrent == "Draft")
                    { 

                        // Drafts are chosen by status alone, with no date checks.
                        query = query.Where(x =>
                                x.Status != null &&
                                x.Status.ToLower() == "draft"  );
                    }
                    else if (queryParameters.statuscurrent == "Expired")
                    {
                        var nowDate = DateOnly.FromDateTime(DateTime.Now);

                        // Expired also requires a public row with an end date before today. It
                        // does not exclude rows that also meet the Published condition, so a row
                        // can appear under both.
                        query = query.Where(x =>
                            x.IsPublic == true &&
                            x.Status != null &&
                            x.Status.ToLower() == "published" &&
                            x.publishEndDate != null &&
                            x.publishEndDate < nowDate);
                    }
                }

                // Sorting
                if (sortBy == "dateNewestFirst")
                    query = query.OrderByDescending(x => x.updatedOn);
                else if (sortBy == "dateOldestFirst")
                    query = query.OrderBy(x => x.updatedOn);
                else if (sortBy == "alphabetical")
                query = query.OrderBy(x => x.title);
                else
                    query = query.OrderByDescending(x => x.tutorialId);

                // Execute pagination
                return await PaginationUtility<tutorial>.GetPagedAsync(query, pageNumber, pageSize);
            }
            catch (Exception ex)
            {
                // On failure the caller receives an empty page with a count of 0 rather than an
                // exception.
                context.Dispose();
                return (new List<tutorial>(), 0);
            }
            finally
            {
                // Runs on success as well as failure, so the context is released once the page has
                // been read.
                context.Dispose();
            }
        }

    }
}
