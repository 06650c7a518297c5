/*
 * Manages course administrators and their courses through Entity Framework Core. Each method opens
 * its own DataContext and saves before it returns. Admin and course rows are soft-deleted through
 * IsDeleted; most reads and updates skip deleted rows, while the delete methods look rows up
 * unfiltered so they can report an already-deleted row as false. The two paged list methods pass
 * one IQueryable through search, status filter, sort, count and paging before a single projection
 * query. Helper methods return category and amount-type lists, store course images, count an
 * admin's courses and build a dashboard that joins an admin's profile with their courses.
 */
using BusinessRepository.IServices.ICourse;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Master.Course_Admin;
using DataLayer.Models.Request.Company;
using DataLayer.Models.Request.Courses;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Course
{
    /// <summary>
    /// Admin operations sit in the Course_Admin region and course operations in the Course region;
    /// the partial admin update UpdateCourseadminAsync sits after both.
    /// </summary>
    public class Course_Service : ICourse_Service
    {
        #region Course_Admin

        /// <summary>
        /// Builds the admin from the request fields and inserts it. No duplicate email or phone
        /// check is done in this method.
        /// </summary>
        public async Task<Courseadmin> CreateCourseAdmin(DataLayer.Models.Request.Course_Admin.Course_Createquest course_Createquest )
        {
            using (var _context = new DataContext())
            {
                var new_courseAdmin = new Courseadmin
                {
                    CompanyId = course_Createquest.company_id,
                    CourseAdminName = course_Createquest.courseadmin_name,
                    Email = course_Createquest.email,
                    Phone = course_Createquest.phone,
                    EmailVerify = course_Createquest.email_verified,
                    PhoneVerify = course_Createquest.phone_verified,
                    Status = course_Createquest.status,
                };
                await _context.AddAsync(new_courseAdmin);
                // After SaveChangesAsync, any store-generated key is filled in on the returned
                // entity.
                await _context.SaveChangesAsync();
                return new_courseAdmin; 
            }
        }

        public async Task<Courseadmin> UpdateCourseAdmin(DataLayer.Models.Request.Course_Admin.Courseadmin_Update courseadmin_Update)
        {
            using (var _context = new DataContext())
            {
                var existingCourseAdmin = await _context.Courseadmins.FirstOrDefaultAsync(a => a.CourseAdminId == courseadmin_Update.courseadmin_id);
                // A missing admin and a soft-deleted one both return null.
                if (existingCourseAdmin == null || existingCourseAdmin.IsDeleted == true)
                    return null;
                // All fields are replaced from the request, nulls included. To change only the
                // supplied fields and keep the stored ones, use UpdateCourseadminAsync, which uses
                // ??.
                existingCourseAdmin.CompanyId = courseadmin_Update.company_id;
                existingCourseAdmin.CourseAdminName = courseadmin_Update.courseadmin_name;
                existingCourseAdmin.Email = courseadmin_Update.email;
                existingCourseAdmin.Phone = courseadmin_Update.phone;
                existingCourseAdmin.EmailVerify = courseadmin_Update.email_verified;
                existingCourseAdmin.PhoneVerify = courseadmin_Update.phone_verified;
                existingCourseAdmin.Status = courseadmin_Update.status;
                // Update marks every column as modified, so the whole row is written even where a
                // value did not change.
                _context.Update(existingCourseAdmin);
                await _context.SaveChangesAsync();
                return existingCourseAdmin;
            }
        }
        public async Task<bool> UpdateCourseAdminStatus(DataLayer.Models.Request.Tutorial.Update_Status update_Status)
        {
            using (var _context = new DataContext())
            {
                var courseAdmin = await _context.Courseadmins.FirstOrDefaultAsync(a => a.CourseAdminId == update_Status.Id && a.IsDeleted == false);
                // A null Status is rejected here, before the cast below, which would otherwise
                // throw.
                if (courseAdmin == null || update_Status.Status == null)
                    return false;
                courseAdmin.Status = (bool)update_Status.Status;
                await _context.SaveChangesAsync();
                return true;
            }
        }

        public async Task<bool> DeleteCourseAdmin(int id)
        {
            using (var _context = new DataContext())
            {
                // IsDeleted is not filtered in the lookup, so deleting an already-deleted admin
                // returns false instead of saving again.
                var courseAdmin = await _context.Courseadmins.FirstOrDefaultAsync(a => a.CourseAdminId == id);
                if (courseAdmin == null || courseAdmin.IsDeleted == true)
                    return false;
                courseAdmin.IsDeleted = true;
                _context.Update(courseAdmin);
                await _context.SaveChangesAsync();
                return true;
            }
        }

        public async Task<Courseadmin> GetByCourseAdminIdNormal(int id)
        {
            using (var _context = new DataContext())
            {
                // Returns the admin whether or not it is soft-deleted.
                return await _context.Courseadmins.FirstOrDefaultAsync(a => a.CourseAdminId == id);
            }
        }
        public async Task<(List<DataLayer.Models.Response.Course_Admin.CourseAdminData> Course, int TotalItems)> GetCourseAdminsAsync(DataLayer.Models.Request.Paging.CompanyRequest queryParameters)
        {
            using (var _context = new DataContext())
            {
                var CourseQuery = _context.Courseadmins.Where(u => u.IsDeleted == false);

                // **Search** using SearchTerm if provided
                if (!string.IsNullOrWhiteSpace(queryParameters.SearchTerm))
                {
                    // Case-insensitive substring match on name, email and phone. The term is
                    // lowercased once here, and each column is lowercased inside the query.
                    string searchTermLower = queryParameters.SearchTerm.ToLower();
                    CourseQuery = CourseQuery.Where(u =>
                        (u.CourseAdminName != null && u.CourseAdminName.ToLower().Contains(searchTermLower)) ||
                        (u.Email != null && u.Email.ToLower().Contains(searchTermLower)) ||
                        (u.Phone != null && u.Phone.ToLower().Contains(searchTermLower))
                    );
                }
                if (!string.IsNullOrWhiteSpace(queryParameters.Status))
                {
                    // Only "active" and "inactive" filter, matching Status true and false. Any
                    // other value keeps every non-deleted admin.
                    switch (queryParameters.Status.ToLower())
                    {
                        case "active":
                            CourseQuery = CourseQuery.Where(u => u.Status == true);
                            break;
                        case "inactive":
                            CourseQuery = CourseQuery.Where(u => u.Status == false);
                            break;
                        default:
                            break;
                    }
                    
                }
                if(queryParameters.SortBy!=null&&queryParameters.SortBy!=String.Empty)
                {
                    // These sort keys use underscores, such as coursename_desc and date_asc. An
                    // unmatched key applies no ordering.
                    switch(queryParameters.SortBy.ToLower())
                    {
                        case "coursename": CourseQuery = CourseQuery.OrderBy(u => u.CourseAdminName); break;
                        case "coursename_desc": CourseQuery = CourseQuery.OrderByDescending(u => u.CourseAdminName);break;
                        case "email": CourseQuery = CourseQuery.OrderByDescending(u => u.Email); break;
                        case "status": CourseQuery = CourseQuery.OrderByDescending(u => u.Status == true); break;
                        case "date_desc": CourseQuery = CourseQuery.OrderByDescending(u => u.CreatedAt); break;
                        case "date_asc": CourseQuery = CourseQuery.OrderBy(u => u.CreatedAt); break;
                    }

                }
                else
                {
                    // With no SortBy, the newest admins come first.
                    CourseQuery = CourseQuery.OrderByDescending(u => u.CreatedAt); 
                }
                

                // The count runs after the filters and before paging, so it covers all pages; the
                // ordering above does not change it.
                var totalItems = await CourseQuery.CountAsync();

                // Page 2 with PageSize 10 skips 10 rows and takes 10. If either value is zero or
                // negative, every match is returned.
                if (queryParameters.Page > 0 && queryParameters.PageSize > 0)
                {
                    CourseQuery = CourseQuery
                        .Skip((queryParameters.Page - 1) * queryParameters.PageSize)
                        .Take(queryParameters.PageSize);
                }

                // CourseAdminId is returned as Id, and only the listed columns are selected.
                var pagedusers = await CourseQuery
                    .Select(u => new DataLayer.Models.Response.Course_Admin.CourseAdminData
                    {
                        
                        Id=u.CourseAdminId,
                        Company_id=u.CompanyId,
                        courseadmin_name = u.CourseAdminName,
                        Email=u.Email,
                        Phone=u.Phone,
                        EmailVerified=u.EmailVerify,
                        PhoneVerified=u.PhoneVerify,
                        Status=u.Status,
                        CreatedAt=u.CreatedAt
                    })
                    .ToListAsync();

                return (pagedusers, totalItems);
            }
        }
        public async Task<Courseadmin> GetByEmailOrPhoneExcluding(string email, string phone, int userId)
        {
            using (var _context = new DataContext())
            {
                // Finds a different non-deleted admin with the same email (compared
                // case-insensitively) or exactly the same phone, leaving out the admin whose id is
                // userId, so an edit can be checked for clashes. It returns null when there is no
                // clash.
                var query = _context.Courseadmins
                    .Where(u => u.IsDeleted == false &&
                                (u.Email.ToLower() == email.ToLower() || u.Phone == phone) &&
                                u.CourseAdminId != userId);
                return await query.FirstOrDefaultAsync();
            }
        }
        #endregion

        #region Course
        public async Task<Course_Creation> CreateCourse(Create_Coursescs create_Coursescs)
        {
            using (var _context = new DataContext())
            {
                // A null tag list from the request is stored as an empty list, so Tags is never
                // null on a new course.
                var addcourse = new Course_Creation()
                {
                    CourseAdminId = create_Coursescs.courseadmin_id,
                    CourseName = create_Coursescs.course_name,
                    Description = create_Coursescs.description,
                    ImageUrl = create_Coursescs.image_url,
                    PartnerPrice = create_Coursescs.partner_price,
                    UserPrice = create_Coursescs.user_price,
                    CategoryId = create_Coursescs.category_id,
                    Tags = create_Coursescs.tags ?? new List<string>(),
                    Highlights = create_Coursescs.highlights,
                    Duration = create_Coursescs.duration,
                    OldLivePrice = create_Coursescs.oldliveprice,
                    LivePrice = create_Coursescs.liveprice,
                    OldRecordPrice = create_Coursescs.oldrecordprice,
                    RecordPrice = create_Coursescs.recordprice,
                    OldInstitutionPrice = create_Coursescs.oldinstitutionprice,
                    Institution = create_Coursescs.institution,
                    OldOfflinePrice = create_Coursescs.oldofflineprice,
                    OfflinePrice = create_Coursescs.offlineprice,
                    NumberOfVideos = create_Coursescs.numberofvideos,
                    CreatedBy = create_Coursescs.created_by
                };

                await _context.AddAsync(addcourse);
                await _context.SaveChangesAsync();
                return addcourse;
            }
        }

        public async Task<Course_Creation> UpdateCourse(Update_Courses update_Courses)
        {
            using (var _context = new DataContext())
            {
                // Only a non-deleted course is updated; a missing or deleted course returns null.
                var updatecourse =await _context.Courses.FirstOrDefaultAsync(a => a.CourseId == update_Courses.course_id&&a.IsDeleted==false);
                if (updatecourse == null)
                {
                    return null;
                }
                // Every editable field is replaced from the request, nulls included.
                // CourseAdminId, CreatedBy and Status are not touched by this update.
                updatecourse.CourseName = update_Courses.course_name;
                updatecourse.Description = update_Courses.description;
                updatecourse.ImageUrl = update_Courses.image_url;
                updatecourse.PartnerPrice = update_Courses.partner_price;
                updatecourse.UserPrice = update_Courses.user_price;
                updatecourse.CategoryId = update_Courses.category_id;
                updatecourse.Tags = update_Courses.tags ?? new List<string>();
                updatecourse.Highlights = update_Courses.highlights;
                updatecourse.Duration = update_Courses.duration;
                updatecourse.OldLivePrice = update_Courses.oldliveprice;
                updatecourse.LivePrice = update_Courses.liveprice;
                updatecourse.OldRecordPrice = update_Courses.oldrecordprice;
                updatecourse.RecordPrice = update_Courses.recordprice;
                updatecourse.OldInstitutionPrice = update_Courses.oldinstitutionprice;
                updatecourse.Institution = update_Courses.institution;
                updatecourse.OldOfflinePrice = update_Courses.oldofflineprice;
                updatecourse.OfflinePrice = update_Courses.offlineprice;
                updatecourse.NumberOfVideos = update_Courses.numberofvideos;
                 // Update marks every column as modified, so the save writes the whole row.
                 _context.Update(updatecourse);
                await _context.SaveChangesAsync();
                return updatecourse;
            }
        }
        public async Task<Course_Creation> GetByCourseIdNormal(int id)
        {
            using (var _context = new DataContext())
            {
                // Soft-deleted courses are excluded. The match is on Id, while the other course
                // methods match on CourseId.
                return await _context.Courses.FirstOrDefaultAsync(a => a.Id == id && a.IsDeleted == false);
            }
        }
        public async Task<bool> UpdateCourseStatus(DataLayer.Models.Request.Tutorial.Update_Status update_Status)
        {
            using (var _context = new DataContext())
            {
                var course = await _context.Courses.FirstOrDefaultAsync(a => a.CourseId == update_Status.Id && a.IsDeleted == false);
                // Returns false for a null Status before the cast, and for a course that is
                // missing or deleted.
                if (course == null || update_Status.Status == null)
                    return false;
                course.Status = (bool)update_Status.Status;
                await _context.SaveChangesAsync();
                return true;
            }
        }

        public async Task<bool> DeleteCourse(int id, int deleted_by)
        {
            using (var _context = new DataContext())
            {
                var course = await _context.Courses.FirstOrDefaultAsync(a => a.CourseId == id);
                // The lookup ignores IsDeleted, so a repeated delete returns false. DeletedBy
                // records the id passed in by the caller.
                if (course == null || course.IsDeleted == true)
                    return false;
                course.IsDeleted = true;
                course.DeletedBy = deleted_by;
                 _context.Update(course);
                await _context.SaveChangesAsync();
                return true;
            }
        } 
        public async Task<string> UploadMedia(Microsoft.AspNetCore.Http.IFormFile uploadedFiles)
        {
            using (var _context = new DataContext())
            {
                // A null or empty file returns null without calling storage. Otherwise this
                // returns the string from ImageStorageService.SaveImageAsync for a file saved
                // under the courses folder.
                if (uploadedFiles == null || uploadedFiles.Length == 0)
                    return null;
              return await ImageStorageService.SaveImageAsync(uploadedFiles, folderName: "courses");
            }
        }

        public async Task<(List<DataLayer.Models.Response.Courses_Res.Course_Pageresp> Courses, int TotalItems)> GetCoursesAsync(DataLayer.Models.Request.Paging.Product_pagiingReqeust queryParameters)
        {
            using (var _context = new DataContext())
            {
                var CourseQuery = _context.Courses.Where(u => u.IsDeleted == false);

                // **Search** using SearchTerm if provided
                if (!string.IsNullOrWhiteSpace(queryParameters.SearchTerm))
                {
                    string searchTermLower = queryParameters.SearchTerm.ToLower();
                    // Course search matches only CourseName, case-insensitively, as a substring.
                    CourseQuery = CourseQuery.Where(u =>
                        (u.CourseName != null && u.CourseName.ToLower().Contains(searchTermLower)) );
                }
                // The status value is lowercased first, so "Active" and "active" filter the same
                // way.
                if (!string.IsNullOrWhiteSpace(queryParameters.Status))
                {
                    switch (queryParameters.Status.ToLower())
                    {
                        case "active":
                            CourseQuery = CourseQuery.Where(u => u.Status == true);
                            break;
                        case "inactive":
                            CourseQuery = CourseQuery.Where(u => u.Status == false);
                            break;
                        default:
                            break;
                    }

                }
                if (queryParameters.SortBy != null && queryParameters.SortBy != String.Empty)
                {
                    // Same keys as the admin list except email. An unmatched key applies no
                    // ordering, and no SortBy gives newest first.
                    switch (queryParameters.SortBy.ToLower())
                    {
                        case "coursename": CourseQuery = CourseQuery.OrderBy(u => u.CourseName); break;
                        case "coursename_desc": CourseQuery = CourseQuery.OrderByDescending(u => u.CourseName); break;
                        case "status": CourseQuery = CourseQuery.OrderByDescending(u => u.Status == true); break;
                        case "date_desc": CourseQuery = CourseQuery.OrderByDescending(u => u.CreatedAt); break;
                        case "date_asc": CourseQuery = CourseQuery.OrderBy(u => u.CreatedAt); break;
                    }

                }
                else
                {
                    CourseQuery = CourseQuery.OrderByDescending(u => u.CreatedAt);
                }


                // Counted before paging and before the join with admins below.
                var totalItems = await CourseQuery.CountAsync();

                // Page 1 with PageSize 25 takes the first 25 rows. Non-positive values return
                // every match.
                if (queryParameters.Page > 0 && queryParameters.PageSize > 0)
                {
                    CourseQuery = CourseQuery
                        .Skip((queryParameters.Page - 1) * queryParameters.PageSize)
                        .Take(queryParameters.PageSize);
                }

                // Paging is applied before this join. The inner join keeps only courses whose
                // CourseAdminId matches an admin row, and it does not check the admin's IsDeleted.
                // A null tag list comes back as an empty list.
                var pagedCourses = await CourseQuery
                .Join(
    _context.Courseadmins,
    course => course.CourseAdminId,
    admin => admin.CourseAdminId,
    (course, admin) => new DataLayer.Models.Response.Courses_Res.Course_Pageresp
    {
        courseid = course.CourseId,
        courseadmin_id = admin.CourseAdminId,
        course_name = course.CourseName,
        courseadmin_name = admin.CourseAdminName,
        category_id = course.CategoryId,
        tags = course.Tags ?? new List<string>(),
        user_price = course.UserPrice,
        courseimage_url = course.ImageUrl,
        partner_price = course.PartnerPrice,
        description = course.Description,
        status = course.Status,
        createdat = course.CreatedAt,
        highlights = course.Highlights,
        duration = course.Duration,
        oldliveprice = course.OldLivePrice,
        liveprice = course.LivePrice,
        oldrecordprice = course.OldRecordPrice,
        recordprice = course.RecordPrice,
        oldinstitutionprice = course.OldInstitutionPrice,
        institution = course.Institution,
        oldofflineprice = course.OldOfflinePrice,
        offlineprice = course.OfflinePrice,
        numberofvideos = course.NumberOfVideos

    })
    .ToListAsync();

                return (pagedCourses, totalItems);
            }
        }

        public async Task<List<Course_Category>> GetAllCategoriesAsync()
        {
            using (var _context = new DataContext())
            {
                // Keeps categories whose IsDeleted is not true, so null counts as not deleted, and
                // whose Status is true, with null Status treated as false.
                return await _context.Coursecategories
            .Where(c => c.IsDeleted != true && (c.Status ?? false))
            .ToListAsync();
            }
        }
        public async Task<IEnumerable<DataLayer.Models.Master.Course_Admin.Course_Category>> GetCoursecategory()
        {
            // Stricter than GetAllCategoriesAsync: IsDeleted must be exactly false, so rows with a
            // null IsDeleted are left out.
            using (var _context = new DataContext())
                return await _context.Coursecategories.Where(a => a.IsDeleted == false&&a.Status==true).ToListAsync();
        }
        /// <summary>
        /// Returns every amount type, with no status or deletion filter.
        /// </summary>
        public async Task<IEnumerable<DataLayer.Models.Master.Plans.Amount_Type>> GetCourseamounttype()
        {
            using (var _context = new DataContext())
                return await _context.AmountTypes.ToListAsync();
        }

        public async Task<object> GetCourseById(int course_id, int courseadmin_id)
        {
            using (var _context = new DataContext())
            {
                // Both ids must match, so a course is returned only when it is asked for with its
                // own admin's id. The result is an anonymous object with the category nested, or
                // null when nothing matches.
                var course = await _context.Courses
                    .Where(c => c.CourseId == course_id && c.CourseAdminId == courseadmin_id && c.IsDeleted == false)
                    .Select(c => new
                    {
                        id= c.CourseId,
                        courseadmin_id=c.CourseAdminId,
                        course_name = c.CourseName,
                        category = c.Category != null ? new
                        {
                            courseice_catogery_id= c.CategoryId,
                            name = c.Category.Name
                        } : null,
                        c.Tags,
                        c.UserPrice,
                        c.ImageUrl,
                        c.PartnerPrice,
                        c.Description,
                        c.Status,
                        c.CreatedAt,
                        c.UpdatedAt,
                        courseadmin_name = c.Courseadmin != null ? c.Courseadmin.CourseAdminName : null,
                            c.Highlights,
                            c.Duration,
                            c.OldLivePrice,
                            c.LivePrice,
                            c.OldRecordPrice,
                            c.RecordPrice,
                            c.OldInstitutionPrice,
                            c.Institution,
                            c.OldOfflinePrice,
                            c.OfflinePrice,
                            c.NumberOfVideos

                    })
                    .FirstOrDefaultAsync();

                return course;
            }
        }
        public async Task<int> GetCourseCountByCourseAdminIdAsync(int courseadmin_id)
        {
            using (var _context = new DataContext())
            {
                // Counts the admin's non-deleted courses, whether active or not.
                return await _context.Courses
                    .Where(c => c.IsDeleted == false && c.CourseAdminId == courseadmin_id)
                    .CountAsync();
            }
        }
        public async Task<object> GetCourseAdminDashboardDetails(int courseadmin_id)
        {
            using (var _context = new DataContext())
            {
                // Here a null IsDeleted counts as not deleted. A missing or deleted admin returns
                // null before the course query runs.
                var courseAdmin = await _context.Courseadmins
                    .Where(ca => ca.CourseAdminId == courseadmin_id && (ca.IsDeleted == null || ca.IsDeleted == false))
                    .Select(ca => new
                    {
                        id = ca.CourseAdminId,
                        course_admin_name = ca.CourseAdminName,
                        company_name = ca.Company != null ? ca.Company.CompanyName : null,
                        email = ca.Email,
                        phone = ca.Phone,
                        profile_picture = ca.ProfileImage,
                        status = ca.Status
                    })
                    .FirstOrDefaultAsync();

                if (courseAdmin == null)
                {
                    return null;
                }

                // Lists all of the admin's non-deleted courses, active or not, with the category
                // name, or null when the course has no category.
                var courses = await _context.Courses
                    .Where(c => c.CourseAdminId == courseadmin_id && c.IsDeleted == false)
                    .Select(c => new
                    {
                        course_id = c.CourseId,
                        course_name = c.CourseName,
                        course_image = c.ImageUrl,
                        duration = c.Duration,
                        status = c.Status,
                        partner_price = c.PartnerPrice,
                        user_price = c.UserPrice,
                        category = c.Category != null ? c.Category.Name : null,
                        description=c.Description
                    })
                    .ToListAsync();

                // Pairs the admin profile with the course list in one anonymous object.
                return new
                {
                    courseadmin = courseAdmin,
                    courses
                };
            }
        }
        #endregion

        public async Task<bool> UpdateCourseadminAsync(DataLayer.Models.Request.Course_Admin.CourseadminUpdateDto updateDto)
        {
            using (var _context = new DataContext())
            {
                // Find the course admin in the database
                var localDbPartner = await _context.Courseadmins
                    .FirstOrDefaultAsync(p => p.CourseAdminId == updateDto.courseadminid);

                // The lookup above ignores IsDeleted, so a soft-deleted admin can still be edited.
                // Only an unknown id returns false.
                if (localDbPartner == null)
                    return false;

                // Update properties (handle nulls)
                localDbPartner.Phone = updateDto.phone ?? localDbPartner.Phone;
                // Each ?? keeps the stored value when the request field is null, so only the
                // fields supplied change. A false or empty-string value still overwrites.
                localDbPartner.PhoneVerify = updateDto.phone_verified ?? localDbPartner.PhoneVerify;
                localDbPartner.EmailVerify = updateDto.email_verified ?? localDbPartner.EmailVerify;
                localDbPartner.Email = updateDto.email ?? localDbPartner.Email;
                localDbPartner.Status = updateDto.status ?? localDbPartner.Status;
                localDbPartner.CompanyId = updateDto.companyid ?? localDbPartner.CompanyId;
                localDbPartner.CourseAdminName= updateDto.courseadminname ?? localDbPartner.CourseAdminName;

                // Save changes
                await _context.SaveChangesAsync();
                // Returns true once the changes are saved.
                return true;
            }
        }

    }
}
