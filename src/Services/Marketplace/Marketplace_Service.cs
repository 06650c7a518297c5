/*
 * Reads marketplace listings and detail views of courses and products for one course admin or
 * product admin. Each method opens its own database context by a fixed name, and most build their
 * rows from inner joins of creation, admin and location tables. The list methods run joins and
 * filters in the database, pull the rows into memory, then project them and keep the first row per
 * admin. The detail methods instead group and pick the first row inside one awaited query, then
 * fill in counts and totals with further queries. No state is shared between calls, and a detail
 * method that finds nothing returns an empty result object rather than null.
 */
using BusinessRepository.IServices.IMarketplace;
using DataLayer.DBContext;
using DataLayer.Models.Master.Course_Admin;
using DataLayer.Models.Master.MarketDetails;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Response.Course_Admin;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BusinessRepository.Services.Marketplace
{
    /// <summary>
    /// Holds no fields, so nothing is cached between calls and every method works from a freshly
    /// obtained context.
    /// </summary>
    public class Marketplace_Service : IMarketplace_Service
    {

        /// <summary>
        /// Returns the published, non-deleted courses of one admin that have the given
        /// Course_Type_Id. Only Course_Name is copied into each result, so every other property of
        /// the returned Course_Creation objects keeps its default value.
        /// </summary>
        public async Task<List<Course_Creation>> GetCoursesByAdminIdAsync(int courseAdminId, int typeid)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");

            // An id of 0 short-circuits to an empty list without querying; any other id, including
            // a negative one, goes to the database.
            if (courseAdminId == 0)
            {
                return new List<Course_Creation>();
            }

            // Keeps only rows with IsPublish true and IsDeleted false. ToList runs the query
            // synchronously, so the database work is done before the method hands back its task.
            var courses = _context.Course_Creation
                .Where(c => c.CourseAdminId == courseAdminId && c.Course_Type_Id == typeid && c.IsPublish == true && c.IsDeleted == false)
                .Select(c => new Course_Creation
                {
                    Course_Name = c.Course_Name,


                })
                .ToList();

            return courses;
        }

        /// <summary>
        /// Builds the marketplace card for one product admin, filtered by the request's
        /// ProductAdminId and by the location row's RoleId. Because the joins are inner joins, an
        /// admin appears only if it has a Product_Admin_Dis_Table row and a matching
        /// Product_Admin_Dis_Location row. The dis-table row contributes no field and acts only as
        /// that existence filter.
        /// </summary>
        public async Task<List<MarketPlaceproductAdmin>> GetProductAdminListAsync(CompanyRequest queryParameters)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            // Product_Creation is joined to itself on ProductAdminId, so rows multiply before
            // grouping: 2 products, 1 dis row and 3 location rows give 2 × 1 × 2 × 3 = 12 rows.
            // ToList sends the joins and the Where to the database, and the projection, GroupBy
            // and FirstOrDefault after it run in memory. Product_Admin_Name comes from one side of
            // the self-join, while Product_Name and Description come from the other side.
            // Product_Creation_Id comes from the location row's ProductId.
            var query = _context.Product_Creation
                 .Join(_context.Product_Admin_Dis_Table,
             
                      course => course.ProductAdminId,
                      courseAdminDis => courseAdminDis.ProductAdminId,
                      (course, courseAdminDis) => new { course, courseAdminDis })
                      
                      .Join(_context.Product_Creation,
                      courseCourseAdminDis => courseCourseAdminDis.course.ProductAdminId,
                      course => course.ProductAdminId,
                      (courseCourseAdminDis, course) => new { courseCourseAdminDis, course })
                      .Join(_context.Product_Admin_Dis_Location,
                      cc => cc.courseCourseAdminDis.course.ProductAdminId,
                      cd => cd.ProductAdminId,
                      (cc, cd) => new
                      {
                          cc.course,
                          cc.courseCourseAdminDis,
                          cd
                      })
                      .Where(combined => combined.courseCourseAdminDis.course.ProductAdminId == queryParameters.ProductAdminId &&
                      combined.cd.RoleId == queryParameters.RoleId && combined.courseCourseAdminDis.course.IsDeleted==false)
                      .ToList()
        
        .Select(combined => new MarketPlaceproductAdmin
        {
            ProductAdminId = combined.courseCourseAdminDis.course.ProductAdminId,
            Product_Creation_Id = combined.cd.ProductId,

            Product_Admin_Name = combined.courseCourseAdminDis.course.Product_Name,
            Product_Name = combined.course.Product_Name,
            Description=combined.course.Describe_About_The_Product
            
        })
 .GroupBy(combined => combined.ProductAdminId)
    .Select(group => group.FirstOrDefault())
        .ToList();

            // The filter pins ProductAdminId, so every projected row shares one key and the
            // grouping leaves at most one card; the list is empty when nothing matched.
            return query;
        }
        /// <summary>
        /// Builds the detail view of one product admin's offering. It requires a non-deleted
        /// location row with RoleId 1, then reads the first joined product row for that admin. It
        /// adds a count of RoleId 4 location rows, the trip length in whole days, and a policy type
        /// label derived from the gating row's PolicyUnit.
        /// </summary>
        public async Task<MarketPlaceProductDetail> GetproductAdminProductsById(int productAdminId, int userId)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");

            // This lookup gates the method: with no non-deleted RoleId 1 location row for the
            // admin, an empty detail with default properties is returned and the main query never
            // runs. The same row later supplies PolicyUnit.
            var punit = _context.Product_Admin_Dis_Location.Where(p => p.ProductAdminId == productAdminId && p.RoleId==1 && p.IsDeleted==false).FirstOrDefault();
            if (punit == null)
            {
                return new MarketPlaceProductDetail();
            }

                // One awaited query joins product, dis-table and location rows by ProductAdminId,
                // keeps the admin's RoleId 1 location rows, and groups by ProductAdminId.
                // ProductAdminId is set to the method argument, so there is a single group, and
                // its First row supplies every field. UserCount is a correlated subquery counting
                // that admin's location rows whose RoleId is 4.
                var productsWithUserCount = await _context.Product_Creation
    .Join(_context.Product_Admin_Dis_Table,
        course => course.ProductAdminId,
        courseAdminDis => courseAdminDis.ProductAdminId,
        (course, courseAdminDis) => new { course, courseAdminDis })
        .Join(_context.Product_Admin_Dis_Location,
            combined => combined.courseAdminDis.ProductAdminId,
            courseAdminDis => courseAdminDis.ProductAdminId,
            (combined, courseAdminDis) => new
            {
                AdminId = combined.course.ProductAdminId,
                AdminName = combined.course.Product_Name,
                UnitType = combined.course.Unittype,
                TotalUser = combined.course.Units,
                ProductName = combined.course.Product_Name,
                UintCost = combined.course.UintCost,
                Applicableagents = combined.course.IsApplicableAgent,
                ApplicableVA = combined.course.IsApplicableVAOptional,
                Claims = combined.course.IsAccidentalInclude,
                PolicyPeriod = combined.course.IsPolicyPeriod,
                AgentCommision = combined.course.IsAgentCommission,
                Departure = combined.course.DepartureDate,
                Return = combined.course.ReturnDate,
                Country = combined.course.Country,
                City = combined.course.City,
                currency = combined.course.Currency,
                Description = combined.course.Describe_About_The_Product,
                AgentAdminId = courseAdminDis.AgentAdminId,
                ProductCategoryId = courseAdminDis.ProductCategoryId,
                RoleId = courseAdminDis.RoleId,
                ProductId = courseAdminDis.Id,
                ProductAdminId = productAdminId
            }
        )
        .Where(combined => combined.AdminId == productAdminId &&
                           combined.RoleId == 1)
        .GroupBy(combined => combined.ProductAdminId)
        .Select(group => new
        {
            AdminId = group.Key,
            AdminName = group.First().AdminName,
            UnitType = group.First().UnitType,
            TotalUser = group.First().TotalUser,
            ProductName = group.First().ProductName,
            UintCost = group.First().UintCost,
            Applicableagents = group.First().Applicableagents,
            ApplicableVA = group.First().ApplicableVA,
            Claims = group.First().Claims,
            PolicyPeriod = group.First().PolicyPeriod,
            AgentCommision = group.First().AgentCommision,
            Departure = group.First().Departure,
            Return = group.First().Return,
            TotalDays = ((int)(group.First().Return - group.First().Departure).TotalDays).ToString(),
            Country = group.First().Country,
            City = group.First().City,
            Currency = group.First().currency,
            Description = group.First().Description,
            UserCount = _context.Product_Admin_Dis_Location.Where(combined => combined.ProductAdminId == productAdminId && combined.RoleId == 4).Count()
        })
        .FirstOrDefaultAsync();

                // Maps the gating row's PolicyUnit to a label: 1 gives Duration, 2 gives Daywise,
                // and every other value gives fixed.
                string Type;
                if (punit.PolicyUnit == 1)
                {
                    Type = "Duration";
                }
                else if (punit.PolicyUnit == 2)
                {  Type = "Daywise";
                   }
                else
                {
                    Type = "fixed";
                }




                // Null here means the gating row existed but no joined product row matched, which
                // yields an empty detail just as the earlier check does.
                if (productsWithUserCount != null)
            {
                // Product_Admin_Name and Product_Name both carry the product's Product_Name. Units
                // comes from the product's Units field, while usercount is the RoleId 4 count, so
                // the two can differ. TotalDays is Return minus Departure cast to int, which
                // truncates. For example, leaving at 10:00 and returning at 08:00 three days later
                // is 2.92 days, so "2". A return earlier than departure yields a negative number.
                var productDetail = new MarketPlaceProductDetail
                {
                    ProductAdminId = productsWithUserCount.AdminId,
                    Product_Admin_Name = productsWithUserCount.AdminName,
                    UnitType = productsWithUserCount.UnitType,
                    Units = productsWithUserCount.TotalUser,
                    Product_Name = productsWithUserCount.ProductName,
                    UintCost = productsWithUserCount.UintCost,
                    Departure_Date = productsWithUserCount.Departure,
                    ReturnDate = productsWithUserCount.Return,
                    IsPolicyPeriod = productsWithUserCount.PolicyPeriod,
                    IsApplicableAgent = productsWithUserCount.Applicableagents,
                    IsAccidentalInclude = productsWithUserCount.Claims,
                    IsApplicableVAOptional = productsWithUserCount.ApplicableVA,
                    IsAgentCommission = productsWithUserCount.AgentCommision,
                    Country = productsWithUserCount.Country,
                    City = productsWithUserCount.City,
                    Currency = productsWithUserCount.Currency,
                    Describe_About_The_Product = productsWithUserCount.Description,
                    usercount = productsWithUserCount.UserCount,
                    TotalDays = productsWithUserCount.TotalDays,
                    PolicyType= Type

                };

                return productDetail;
            }
            else
            {
                return new MarketPlaceProductDetail();
            }
        }


        /// <summary>
        /// Returns the marketplace card for one course admin. The course must be published and not
        /// deleted, and the location row must match the request's RoleId and not be deleted. Joins
        /// and filter run in the database up to ToList; the projection and the first-per-admin
        /// grouping run in memory.
        /// </summary>
        public async Task<List<MarketPlaceCourseAdmin>> GetCourseAdminListAsync(CompanyRequestmarket queryParameters)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            // The Course_Admin_Dis_Table row supplies Course_Admin_Name, so an admin without such
            // a row is dropped by the inner join. Course_Creation_Id comes from the location row's
            // CourseId, not from the course row. Course_Type_Id is converted to text for
            // CourseTypeId.
            var query = _context.Course_Creation
                  .Join(_context.Course_Admin_Dis_Table,
             
                      course => course.CourseAdminId,
                      courseAdminDis => courseAdminDis.CourseAdminId,
                      (course, courseAdminDis) => new { course, courseAdminDis })
                  .Join(_context.Course_Admin_Dis_Location,
                      cc => cc.course.CourseAdminId,
                      cd => cd.CourseAdminId,
                      (cc, cd) => new
                      {
                          cc.course,
                          cc.courseAdminDis,
                          cd
                      })
                      .Where(combined => combined.course.CourseAdminId == queryParameters.CourseAdminId &&
                      combined.cd.RoleId == queryParameters.RoleId && combined.course.IsPublish == true && combined.course.IsDeleted==false && combined.cd.IsDeleted==false)
                      .ToList()
        
        .Select(combined => new MarketPlaceCourseAdmin
        {
            CourseAdminId = combined.course.CourseAdminId,
            Course_Creation_Id = combined.cd.CourseId,
            Course_Admin_Name = combined.courseAdminDis.Course_Admin_Name,
            Course_Name = combined.course.Course_Name,
            CourseImage = combined.course.CourseImage,
            CourseTypeId = combined.course.Course_Type_Id.ToString()
        })
 .GroupBy(combined => combined.CourseAdminId)
    .Select(group => group.FirstOrDefault())
        .ToList();
            // The filter pins CourseAdminId, so the grouping returns at most one card. For an
            // admin with several published courses, the kept card is whichever joined row comes
            // back first.
            return query;
        }
        /// <summary>
        /// Builds the course detail for one course admin from RoleId 1 location rows. Basic fields
        /// come from the first joined course row, and CourseHave is the count of RoleId 4 location
        /// rows. Lesson, quiz, assignment and reference counts, plus hour, minute and second
        /// totals, are looked up by that row's CourseCreationId. Unlike the two-argument overload,
        /// it leaves summary, Describe_About_The_Course and Course_Content unset.
        /// </summary>
        public async Task<MarketPlaceCourseDetail> GetCourseAdminCoursesById(int courseAdminId)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            // Id and AdminId both take the course row's CourseAdminId, and AdminName takes
            // Course_Name; these become book_now_id and Course_Admin_Name below. Grouping by
            // AdminId, which the filter fixes, leaves one group whose First row is used.
            var courseWithBasicInfo = await _context.Course_Creation
                .Join(_context.Course_Admin_Dis_Table,
                    course => course.CourseAdminId,
                    courseAdminDis => courseAdminDis.CourseAdminId,
                    (course, courseAdminDis) => new { course, courseAdminDis })
                    .Join(_context.Course_Admin_Dis_Location,
                    combined => combined.courseAdminDis.CourseAdminId,
                    courseAdminDis => courseAdminDis.CourseAdminId,
                    (combined, courseAdminDis) => new
                    {
                        AdminId = combined.course.CourseAdminId,
                        AdminName = combined.course.Course_Name,
                        Id= combined.course.CourseAdminId,
                        TypeName = combined.course.Course_Type_Name,
                        Type_Id= combined.course.Course_Type_Id,
                        TotalUser = combined.course.TotalUsers,
                        CourseName = combined.course.Course_Name,
                        cost = combined.course.CourseCost,
                        Applicableagents = combined.course.IsApplicableAgent,
                        ApplicableVA = combined.course.IsApplicableVAOptional,
                        currency = combined.course.Currency,
                        Description = combined.course.Describe_About_The_Course,
                        AgentAdminId = courseAdminDis.AgentAdminId,
                        CategoryId = courseAdminDis.CategoryId,
                        RoleId = courseAdminDis.RoleId,
                        CourseId = courseAdminDis.Id,
                        courseCreationId=combined.course.Id
                    }
                )
                .Where(combined => combined.AdminId == courseAdminId && combined.RoleId==1)
                .GroupBy(combined => combined.AdminId)
                .Select(group => new
                {
                    CourseCreationId = group.First().courseCreationId,
                    AdminId = group.Key,
                    AdminName = group.First().AdminName,
                    Id=group.First().Id,
                    TypeName = group.First().TypeName,
                    Type_Id = group.First().Type_Id,
                    TotalUser = group.First().TotalUser,
                    CourseName = group.First().CourseName,
                    cost = group.First().cost,
                    Applicableagents = group.First().Applicableagents,
                    ApplicableVA = group.First().ApplicableVA,
                    currency = group.First().currency,
                    Description = group.First().Description,
                    UserCount = _context.Course_Admin_Dis_Location.Where(combined => combined.CourseAdminId == courseAdminId && combined.RoleId == 4).Count(),
                    basicInfoCount = (int?)_context.Course_Basic_Information.Where(basicInfo=>basicInfo.CourseId ==courseAdminId).Join(
                        _context.Course_Prerequisite,
                        basicInfo => basicInfo.Id,
                        prerequisite => prerequisite.CourseBasicInfoId,
                        (basicInfo, prerequisite) => new { BasicInfo = basicInfo, Prerequisite = prerequisite }
                    )
                    .Join(_context.Course_Price_Information,
                        combined => combined.BasicInfo.Id,
                        priceInfo => priceInfo.CourseBasicInfoId,
                        (combined, priceInfo) => new { BasicInfo = combined.BasicInfo, Prerequisite = combined.Prerequisite, PriceInfo = priceInfo }
                    )
                    .Join(_context.Course_Description,
                        combined => combined.BasicInfo.Id,
                        description => description.CourseBasicInfo,
                        (combined, description) => new { BasicInfo = combined.BasicInfo, Prerequisite = combined.Prerequisite,priceInfo=combined.PriceInfo, Description = description })
                    .Join(_context.Course_Settings,
                        combined => combined.BasicInfo.Id,
                        setting => setting.CourseBasicInfoId,
                        (combined, setting) => new { BasicInfo = combined.BasicInfo, Prerequisite = combined.Prerequisite, priceInfo = combined.priceInfo,
                            Description = combined.Description, Setting = setting })
                        .Select(c => new
                        {
                            CourseId = c.BasicInfo.CourseId,
                            Id = c.BasicInfo.Id,
                            Currency=c.priceInfo.Currency,
                            Preview = c.BasicInfo.Preview,
                            Notes = c.BasicInfo.Notes,
                            Price = c.priceInfo.Price,
                            Prerequisites = c.Prerequisite.Prerequisite,
                            Description = c.Description.Description,
                            IsActive = c.Setting.IsActive
                        })
                        .FirstOrDefault().Id
                })
                .FirstOrDefaultAsync();

            // Null means no course row for this admin joined to a RoleId 1 location row, so an
            // empty detail is returned.
            if (courseWithBasicInfo != null)
            {
                // Each count and sum below is its own database query keyed by CourseCreationId.
                // The three time totals are summed column by column with no carrying: process rows
                // of 1 h 40 min and 0 h 30 min give TotalHour 1 and TotalMinutes 70.
                var courseDetail = new MarketPlaceCourseDetail
                {
                    CourseId = courseWithBasicInfo.CourseCreationId,
                    CourseAdminId= courseWithBasicInfo.AdminId,
                    Course_Admin_Name = courseWithBasicInfo.AdminName,
                    book_now_id = courseWithBasicInfo.Id,
                    CourseTypeId = courseWithBasicInfo.Type_Id,
                    CourseType = courseWithBasicInfo.TypeName,
                    Course_Name = courseWithBasicInfo.CourseName,
                    TotalUser = courseWithBasicInfo.TotalUser,
                    CourseHave = courseWithBasicInfo.UserCount,
                    TotalHour = _context.Course_Process_Table.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Select(a => a.Hours).Sum(),
                    TotalMinutes = _context.Course_Process_Table.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Select(a => a.Minutes).Sum(),
                    TotalSeconds = _context.Course_Process_Table.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Select(a => a.Seconds).Sum(),
                    Total_Lesson = _context.Course_Content_Lecture.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    Total_Quiz = _context.Course_Content_Quiz.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    Total_Assignment = _context.Course_Content_Assignment.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    TotalReference = _context.Course_Description_Document.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    IsApplicableAgent = courseWithBasicInfo.Applicableagents,
                    IsApplicableVAOptional = courseWithBasicInfo.ApplicableVA,
                    Currency = courseWithBasicInfo.currency,
                };

                return courseDetail;
            }
            else
            {
                return new MarketPlaceCourseDetail();
            }
        }
        /// <summary>
        /// Uses the same admin lookup as the one-argument overload, and also returns SummaryType,
        /// the course description and the list of content sections. Its time figures come from a
        /// single process row, normalised through a seconds total rather than summed per column.
        /// </summary>
        public async Task<MarketPlaceCourseDetail> GetCourseAdminCoursesById(int courseAdminId, int userId)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            // CourseCreationId is the course row's own Id. It keys the content, process and count
            // lookups below, while Id, like AdminId, holds CourseAdminId and becomes book_now_id.
            var courseWithBasicInfo = await _context.Course_Creation
                .Join(_context.Course_Admin_Dis_Table,
                    course => course.CourseAdminId,
                    courseAdminDis => courseAdminDis.CourseAdminId,
                    (course, courseAdminDis) => new { course, courseAdminDis })
                    .Join(_context.Course_Admin_Dis_Location,
                    combined => combined.courseAdminDis.CourseAdminId,
                    courseAdminDis => courseAdminDis.CourseAdminId,
                    (combined, courseAdminDis) => new
                    {
                        CourseCreationId=combined.course.Id,
                        AdminId = combined.course.CourseAdminId,
                        AdminName = combined.course.Course_Name,
                        TypeName = combined.course.Course_Type_Name,
                        Id = combined.course.CourseAdminId,
                        Type_Id = combined.course.Course_Type_Id,
                        TotalUser = combined.course.TotalUsers,
                        CourseName = combined.course.Course_Name,
                        cost = combined.course.CourseCost,
                        Applicableagents = combined.course.IsApplicableAgent,
                        ApplicableVA = combined.course.IsApplicableVAOptional,
                        currency = combined.course.Currency,
                        Description = combined.course.Describe_About_The_Course,
                        AgentAdminId = courseAdminDis.AgentAdminId,
                        CategoryId = courseAdminDis.CategoryId,
                        RoleId = courseAdminDis.RoleId,
                        CourseId = courseAdminDis.Id,
                        summary=combined.course.SummaryType
                    }
                )
                .Where(combined => combined.AdminId == courseAdminId && combined.RoleId==1)
                .GroupBy(combined => combined.AdminId)
                .Select(group => new
                {
                    summary=group.First().summary,
                    CourseCreationId=group.First().CourseCreationId,
                    AdminId = group.Key,
                    AdminName = group.First().AdminName,
                    Id = group.First().Id,
                    CourseId = group.First().Type_Id,
                    TypeName = group.First().TypeName,
                    Type_Id = group.First().Type_Id,
                    TotalUser = group.First().TotalUser,
                    CourseName = group.First().CourseName,
                    cost = group.First().cost,
                    Applicableagents = group.First().Applicableagents,
                    ApplicableVA = group.First().ApplicableVA,
                    currency = group.First().currency,
                    Description = group.First().Description,
                    UserCount = _context.Course_Admin_Dis_Location.Where(combined => combined.CourseAdminId == courseAdminId && combined.RoleId == 4).Count(),
                    basicInfoCount = (int?)_context.Course_Basic_Information.Where(basicInfo => basicInfo.CourseId == courseAdminId).Join(
                        _context.Course_Prerequisite,
                    basicInfo => basicInfo.Id,
                    prerequisite => prerequisite.CourseBasicInfoId,
                    (basicInfo, prerequisite) => new { BasicInfo = basicInfo, Prerequisite = prerequisite }
                )
                .Join(_context.Course_Price_Information,
                    combined => combined.BasicInfo.Id,
                    priceInfo => priceInfo.CourseBasicInfoId,
                    (combined, priceInfo) => new { BasicInfo = combined.BasicInfo, Prerequisite = combined.Prerequisite, PriceInfo = priceInfo }
                )
                .Join(_context.Course_Description,
                    combined => combined.BasicInfo.Id,
                    description => description.CourseBasicInfo,
                    (combined, description) => new { BasicInfo = combined.BasicInfo, Prerequisite = combined.Prerequisite, priceInfo = combined.PriceInfo, Description = description })
                .Join(_context.Course_Settings,
                    combined => combined.BasicInfo.Id,
                    setting => setting.CourseBasicInfoId,
                    (combined, setting) => new {
                        BasicInfo = combined.BasicInfo, Prerequisite = combined.Prerequisite, priceInfo = combined.priceInfo,
                        Description = combined.Description, Setting = setting
                    })
       .Select(c => new
       {
           CourseId = c.BasicInfo.CourseId,
           Id = c.BasicInfo.Id,
           Currency = c.priceInfo.Currency,
           Preview = c.BasicInfo.Preview,
           Notes = c.BasicInfo.Notes,

           Price = c.priceInfo.Price,
           Prerequisites = c.Prerequisite.Prerequisite,
           Description = c.Description.Description,
           IsActive = c.Setting.IsActive
       })
       .FirstOrDefault().Id
                })
                .FirstOrDefaultAsync();

            if (courseWithBasicInfo != null)
            {
                // Joins Course_Content to the course on CourseCreationId, producing one
                // MarketPlaceCourseContent per section; the list is empty when the course has no
                // sections.
                var coursesContent = (from item in _context.Course_Creation
                                      join courseContent in _context.Course_Content on item.Id equals courseContent.CourseCreationId
                                      where item.Id == courseWithBasicInfo.CourseCreationId
                                      select new MarketPlaceCourseContent
                                      {
                                          CourseId = item.Id,
                                          ContentId = courseContent.Id,
                                          ContentName = courseContent.ContentName
                                      }).ToList();
                // All four stay 0 when the course has no process row, so the detail then reports 0
                // h 0 min 0 s.
                int hours = 0, minutes = 0, seconds = 0, totalSeconds=0;
                
                
                // Only the first process row for the course is read; any further rows do not add
                // to the totals.
                var courseprocess = _context.Course_Process_Table.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Select(a => new
                {
                    hours = a.Hours,
                    minutes = a.Minutes,
                    seconds = a.Seconds

                }).FirstOrDefault();
                if (courseprocess != null)
                {
                    hours = courseprocess.hours;
                    minutes = courseprocess.minutes;
                    seconds = courseprocess.seconds;
                    // Folding everything into seconds lets the output be renormalised. For
                    // example, 1 h 75 min 30 s gives 3600 + 4500 + 30 = 8130 s, and then 8130 /
                    // 3600 = 2 h, 8130 % 3600 / 60 = 15 min, and 8130 % 60 = 30 s.
                    totalSeconds = hours * 3600 + minutes * 60 + seconds;
                }
              
                // TotalHour, TotalMinutes and TotalSeconds use integer division and remainder on
                // totalSeconds, so for non-negative input the minutes and seconds fall between 0
                // and 59.
                var courseDetail = new MarketPlaceCourseDetail
                {
                    summary = courseWithBasicInfo.summary,
                    CourseId = courseWithBasicInfo.CourseCreationId,
                    CourseAdminId = courseWithBasicInfo.AdminId,
                    Course_Admin_Name=courseWithBasicInfo.AdminName,
                    book_now_id = courseWithBasicInfo.Id,
                    CourseTypeId = courseWithBasicInfo.Type_Id,
                    CourseType = courseWithBasicInfo.TypeName,
                    Course_Name = courseWithBasicInfo.CourseName,
                    TotalUser = courseWithBasicInfo.TotalUser,
                    CourseHave = courseWithBasicInfo.UserCount,
                    TotalHour = totalSeconds / 3600,
                    TotalMinutes = totalSeconds % 3600 / 60,
                    TotalSeconds = totalSeconds % 60,
                    Total_Lesson = _context.Course_Content_Lecture.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    Total_Quiz = _context.Course_Content_Quiz.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    Total_Assignment = _context.Course_Content_Assignment.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    TotalReference = _context.Course_Description_Document.Where(a => a.CourseId == courseWithBasicInfo.CourseCreationId).Count(),
                    IsApplicableAgent = courseWithBasicInfo.Applicableagents,
                    IsApplicableVAOptional = courseWithBasicInfo.ApplicableVA,
                    Currency = courseWithBasicInfo.currency,
                    Describe_About_The_Course = courseWithBasicInfo.Description,
                   
                    Course_Content=coursesContent


                };

                return courseDetail;
            }
            else
            {
                return new MarketPlaceCourseDetail();
            }
        }
        /// <summary>
        /// Runs the same card query as GetCourseAdminListAsync with an added IsApproval filter, and
        /// returns one page of cards together with the count taken before paging, in that order.
        /// </summary>
        public async Task<(List<MarketPlaceCourseAdmin>, int)> GetCourseAdminAsync(CompanyRequest queryParameters)
        {
            var _context = DBContext.GetDbContext("PeltaLioTestCore");
            // IsApproval must be true on top of the published and non-deleted checks. Joins and
            // filter run in the database, the projection and grouping in memory, and each admin
            // collapses to its first card.
            var query = _context.Course_Creation
                  .Join(_context.Course_Admin_Dis_Table,
                      course => course.CourseAdminId,
                      courseAdminDis => courseAdminDis.CourseAdminId,
                      (course, courseAdminDis) => new { course, courseAdminDis })
                  .Join(_context.Course_Admin_Dis_Location,
                      cc => cc.course.CourseAdminId,
                      cd => cd.CourseAdminId,
                      (cc, cd) => new
                      {
                          cc.course,
                          cc.courseAdminDis,
                          cd
                      })
                      .Where(combined => combined.course.CourseAdminId == queryParameters.CourseAdminId &&
                      combined.cd.RoleId == queryParameters.RoleId && combined.course.IsPublish == true && combined.course.IsDeleted==false && combined.cd.IsDeleted==false && combined.course.IsApproval==true
                      )
                      .ToList()
        
        .Select(combined => new MarketPlaceCourseAdmin
        {
            CourseAdminId = combined.course.CourseAdminId,
            Course_Creation_Id = combined.cd.CourseId,
            Course_Admin_Name = combined.courseAdminDis.Course_Admin_Name,
            Course_Name = combined.course.Course_Name,
            CourseImage = combined.course.CourseImage,
            CourseTypeId = combined.course.Course_Type_Id.ToString()
        })
 .GroupBy(combined => combined.CourseAdminId)
    .Select(group => group.FirstOrDefault())
        .ToList();
            // Counted after grouping, so TotalCourses is the number of distinct admins, which is 0
            // or 1 because the filter fixes CourseAdminId.
            var TotalCourses = query.Count();
            // Paging runs in memory. PageNumber 1 with PageSize 10 skips 0 and takes 10, and
            // PageNumber 2 skips 10. A PageNumber of 0 or less gives a non-positive skip, which
            // Enumerable.Skip treats as skipping nothing. A PageSize of 0 or less yields an empty
            // page.
            var paginatedCourseDetail = query
            .Skip((queryParameters.PageNumber - 1) * queryParameters.PageSize)
            .Take(queryParameters.PageSize)
            .ToList();

            return (paginatedCourseDetail, TotalCourses);
        }
    }
}
