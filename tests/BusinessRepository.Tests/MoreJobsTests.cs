/*
 * Covers courses and quizzes, products, price plans, trips, notifications, companies, OTPs, user
 * accounts, the marketplace and subscriptions, each through services resolved from a per-test
 * scope. Rows the services cannot create are written first through a directly opened context:
 * DBContext's default store, DBContext.GetDbContext("acme"), DataContext or the online-learning
 * context. Each is saved and disposed before the service call. Many checks pair a normal call with
 * a refused one, such as an unknown id, a repeated value, a used or expired code, or an unpaid
 * intent. Several tests read back through the service to confirm what was stored. Exact counts and
 * first-row checks assume no other rows in the shared stores match the same search.
 */
using BusinessRepository.IServices.ICompany;
using BusinessRepository.IServices.ICourse;
using BusinessRepository.IServices.IMarketplace;
using BusinessRepository.IServices.INotification;
using BusinessRepository.IServices.ISubscribers;
using BusinessRepository.IServices.IPricingPlan_Service;
using BusinessRepository.IServices.IProduct;
using BusinessRepository.IServices.IQuiz;
using BusinessRepository.IServices.ITrip_Details;
using BusinessRepository.IServices.IUserManagement;
using BusinessRepository.IServices.Otp;
using BusinessRepository.Services.Marketplace;
using DataLayer.DBContext;
using DataLayer.Models;
using DataLayer.Models.Master.user;
using DataLayer.Models.User;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Master.MarketDetails;
using DataLayer.Models.Master.Product_;
using DataLayer.Models.Request.Course_Admin;
using DataLayer.Models.Request.Courses;
using DataLayer.Models.Request.Notification;
using DataLayer.Models.Request.Paging;
using DataLayer.Models.Request.Price;
using DataLayer.Models.Request.Product_Details;
using DataLayer.Models.Request.Quiz_Request;
using DataLayer.Models.Request.Subscriber;
using DataLayer.Models.Request.Trip;
using DataLayer.Models.Request.Tutorial;
using DataLayer.Models.Request.User;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>
    /// The tests share the "app" collection's fixture and are not run in parallel with the other
    /// classes of that collection.
    /// </summary>
    [Collection("app")]
    public class MoreJobsTests
    {
        private readonly AppFixture app;

        public MoreJobsTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task Course_admin_is_created_and_listed()
        {
            using var scope = app.Scope();
            var service = app.Get<ICourse_Service>(scope);
            var admin = await service.CreateCourseAdmin(new Course_Createquest { courseadmin_name = "Cora", email = "cora@mail.test", phone = "555-0202", status = true });

            // The listing is read before the second admin exists, so it is only checked to be
            // non-empty with total at least 1.
            var (items, total) = await service.GetCourseAdminsAsync(new CompanyRequest { SearchTerm = "Cora" });
            // A second admin whose name also contains the search term, and two courses under the
            // first admin, give each sort check below two matching rows.
            await service.CreateCourseAdmin(new Course_Createquest { courseadmin_name = "Cora Zed", email = "cora.zed@mail.test", phone = "555-0203", status = true });
            await service.CreateCourse(new Create_Coursescs { courseadmin_id = admin.Courseadmin_id, course_name = "Cora's yard" });
            await service.CreateCourse(new Create_Coursescs { courseadmin_id = admin.Courseadmin_id, course_name = "Cora's axles" });

            Assert.NotNull(await service.GetByCourseAdminIdNormal(admin.Courseadmin_id));
            Assert.True(total >= 1);
            Assert.NotEmpty(items);
            // SortBy "coursename" orders admins by name ascending, so the shorter name sharing the
            // prefix comes first. "coursename_desc" reverses that order.
            Assert.Equal("Cora", (await service.GetCourseAdminsAsync(new CompanyRequest { SearchTerm = "Cora", SortBy = "coursename" })).Course[0].courseadmin_name);
            Assert.Equal("Cora Zed", (await service.GetCourseAdminsAsync(new CompanyRequest { SearchTerm = "Cora", SortBy = "coursename_desc" })).Course[0].courseadmin_name);
            // The course listing takes the same SortBy values: "axles" sorts before "yard"
            // ascending and after it descending.
            Assert.Equal("Cora's axles", (await service.GetCoursesAsync(new Product_pagiingReqeust { SearchTerm = "Cora", SortBy = "coursename" })).Courses[0].course_name);
            Assert.Equal("Cora's yard", (await service.GetCoursesAsync(new Product_pagiingReqeust { SearchTerm = "Cora", SortBy = "coursename_desc" })).Courses[0].course_name);
        }

        [Fact]
        public async Task Quiz_is_created_read_and_soft_deleted()
        {
            using var scope = app.Scope();
            var service = app.Get<IQuiz_Service>(scope);
            var courses = app.Get<ICourse_Service>(scope);
            // A quiz refers to a course admin and a course, so both are created first and their
            // ids are passed along.
            var admin = await courses.CreateCourseAdmin(new Course_Createquest { courseadmin_name = "Quinn", email = "quinn@mail.test", phone = "555-0404", status = true });
            var course = await courses.CreateCourse(new Create_Coursescs { courseadmin_id = admin.Courseadmin_id, course_name = "Safe driving" });
            var quiz = await service.CreateQuiz(new Quiz_Create { courseadmin_id = admin.Courseadmin_id, course_id = course.CourseId, quiz_title = "Road signs", pass_percentage = 60 });

            // The lookup and the delete both take the admin id together with the quiz id.
            var read = await service.GetQuizById(quiz.QuizId, admin.Courseadmin_id);
            var deleted = await service.DeleteQuiz(quiz.QuizId, admin.Courseadmin_id);

            Assert.NotNull(read);
            Assert.True(deleted);
            // After deletion the same lookup is expected to return null.
            Assert.Null(await service.GetQuizById(quiz.QuizId, admin.Courseadmin_id));
        }

        [Fact]
        public async Task Product_is_created_and_paged()
        {
            using var scope = app.Scope();
            var service = app.Get<IProduct_Service>(scope);
            await service.CreateProduct(new Product_Create { prod_name = "Tyre gauge", prod_description = "Digital" });
            await service.CreateProduct(new Product_Create { prod_name = "Air gauge", prod_description = "Dial" });

            // SearchBy with the full name matches one of the two products, so the count is 1.
            var (items, total) = await service.GetProductsAsync(new Product_pagiingReqeust { SearchBy = "Tyre gauge", PageNumber = 1, PageSize = 10 });
            // The sort value has the form "field:direction". "gauge" matches both products, and
            // ascending prod_name puts Air before Tyre.
            var (sorted, _) = await service.GetProductsAsync(new Product_pagiingReqeust { SearchBy = "gauge", sort = "prod_name:asc", PageNumber = 1, PageSize = 10 });

            Assert.Single(items);
            Assert.Equal(1, total);
            // Assert.Equal compares the whole sequence, so exactly these two products may contain
            // "gauge".
            Assert.Equal(new[] { "Air gauge", "Tyre gauge" }, sorted.Select(p => p.prod_name));
            // Unknown ids are refused without throwing: the update returns null and the status
            // update returns false.
            Assert.Null(await service.UpdateProduct(new Update_Product { Product_Id = 404404, prod_name = "None" }));
            Assert.False(await service.UpdateProductStatus(new Update_Status { product_id = 404404, status = 1 }));
        }

        [Fact]
        public async Task Price_plan_is_created_read_and_deleted()
        {
            using var scope = app.Scope();
            var service = app.Get<IPricePlan>(scope);
            var plan = await service.CreatePricePlan(new Create_Priceplan { pricing_plan_title = "Starter", pricing_plan_price = 9.99m, pricing_plan_duration = 30, type = "month" });

            // The plan is read by the id returned from creation before it is deleted.
            var read = await service.GetByPlanIdNormal(plan.id);
            var deleted = await service.DeletePricingPlanAsync(plan.id);

            Assert.Equal("Starter", read.pricing_plan_title);
            Assert.True(deleted);
        }

        [Fact]
        public async Task Trip_is_created_and_read()
        {
            using var scope = app.Scope();
            var service = app.Get<ITrip_Service>(scope);
            // The driver account goes to DBContext's default store, while the trip itself is
            // created for company "acme".
            using (var db = new DBContext())
            {
                db.DriverAccount.Add(new DataLayer.Models.Child.Driver.DriverAccount { Driverid = 4301, Drivername = "Dan" });
                await db.SaveChangesAsync();
            }
            // DriverId 4301 links the trip to the seeded account, and the mobile listing below
            // uses the same id.
            var trip = await service.CreateTrip(new TripCreate_Request { Customername = "Acme Foods", Startlocation = "Depot", Droplocation = "Store 4", Traveldate = DateTime.Today, DriverId = 4301, Jobid = 987654 }, "acme");

            var read = await service.GetTripById(trip.Tripid, "acme");
            var (mobile, _) = await service.GetTripallmobile(4301, "acme");

            Assert.NotNull(read);
            // The trip read back is expected to carry its id in the driver part of the result.
            Assert.Equal(trip.Tripid, read.driver.Tripid);
            // Creating the trip is also expected to write a TripSnap row for driver 4301 in the
            // default store, carrying the new Tripid.
            using (var db = new DBContext())
                Assert.Equal(trip.Tripid, db.TripSnap.Single(s => s.Driverid == 4301).Tripid);
            // The mobile listing for driver 4301 in "acme" returns just this trip.
            Assert.Equal(trip.Tripid, Assert.Single(mobile).Tripid);
        }

        [Fact]
        public async Task Notification_is_stored_listed_for_its_receiver_and_marked_read()
        {
            using var scope = app.Scope();
            var service = app.Get<INotificationService>(scope);
            // The sender 4241 and receiver 4242 are seeded in the "acme" store that the
            // notification calls also use.
            using (var db = DBContext.GetDbContext("acme"))
            {
                db.Users.AddRange(new Users { UserId = 4241, UserName = "Dispatcher" }, new Users { UserId = 4242, UserName = "Driver" });
                await db.SaveChangesAsync();
            }
            // The two notifications to the same receiver differ only in Status, "true" and
            // "false".
            await service.CreateMobile_notification(new Create_Mobnotification { Title = "Trip done", Description = "Trip 11", FromUserId = 4241, ToUserId = 4242, Status = "true", ToUserMail = "rx@mail.test" }, "acme");
            await service.CreateMobile_notification(new Create_Mobnotification { Title = "Trip assigned", Description = "Trip 12", FromUserId = 4241, ToUserId = 4242, Status = "false", ToUserMail = "rx@mail.test" }, "acme");

            // Only one of the two is expected in the receiver's list.
            var listed = await service.GetNotificationsByToUserAsync(4242, "acme");
            // Marking by receiver id returns true, after which the receiver's list is expected to
            // be empty.
            var marked = await service.UpdatenotificationStatus(4242, "acme");

            Assert.Single(listed);
            Assert.True(marked);
            Assert.Empty(await service.GetNotificationsByToUserAsync(4242, "acme"));
        }

        [Fact]
        public async Task Company_status_is_changed_and_a_missing_status_is_refused()
        {
            int id;
            using (var db = new DataContext())
            {
                // Both companies contain "acme" in their names, so each sort below has two
                // matches.
                var company = new company { CompanyName = "Acme", DomainName = "acme", Status = true };
                db.Companies.AddRange(company, new company { CompanyName = "Acme Freight", DomainName = "acmefreight", Status = true });
                await db.SaveChangesAsync();
                id = company.Id;
            }
            using var scope = app.Scope();
            var service = app.Get<ICompany_Service>(scope);

            // Status false is accepted with true, and a null Status is refused with false.
            Assert.True(await service.UpdateCompanyStatus(new Update_Status { Id = id, Status = false }));
            Assert.False(await service.UpdateCompanyStatus(new Update_Status { Id = id, Status = null }));
            // After the false update the company reads back with status 2.
            Assert.Equal(2, (await service.GetByCompanyIdNormal(id)).status);
            // SortBy "companyname" sorts ascending and "companyname-desc" descending. This suffix
            // uses a hyphen, where the course listings use an underscore.
            Assert.Equal("Acme", (await service.GetCompaniesAsync(new CompanyRequest { SearchTerm = "acme", SortBy = "companyname" })).Users[0].CompanyName);
            Assert.Equal("Acme Freight", (await service.GetCompaniesAsync(new CompanyRequest { SearchTerm = "acme", SortBy = "companyname-desc" })).Users[0].CompanyName);
        }

        [Fact]
        public async Task Otp_is_valid_once_for_its_user_until_it_expires_and_a_wrong_one_is_refused()
        {
            using var scope = app.Scope();
            var service = app.Get<IOTPService>(scope);
            // User 31 gets a fresh OTP from the service. User 32 gets a row written directly whose
            // expiry is one minute in the past.
            var otp = await service.GenerateOTPAsync(31);
            using (var db = new NORVATIAOnlineLearningContext())
            {
                db.OtpVerifications.Add(new OtpVerification { UserId = 32, Otp = "1234", Expiration = DateTime.UtcNow.AddMinutes(-1) });
                await db.SaveChangesAsync();
            }

            // The order matters: a wrong code and a wrong user are tried before the one valid use,
            // the repeat then checks that a used code is refused, and the last line checks expiry.
            Assert.False(await service.ValidateOTPAsync(31, "0000"));
            Assert.False(await service.ValidateOTPAsync(33, otp));
            Assert.True(await service.ValidateOTPAsync(31, otp));
            Assert.False(await service.ValidateOTPAsync(31, otp));
            Assert.False(await service.ValidateOTPAsync(32, "1234"));
        }

        [Fact]
        public async Task User_with_a_taken_email_or_phone_is_refused()
        {
            using var scope = app.Scope();
            var service = app.Get<IUser_Management>(scope);
            // The same request object is sent twice, then only its phone number changes.
            var request = new Service_Request { name = "Sam", Email = "sam@mail.test", PhoneNumber = "555-0303", Password = "Secret#123", RoleName = Enumerable.Constant.ServiceManager };
            await service.Createservice(request, "acme");

            // On the second send both email and phone repeat and the phone message comes back, so
            // the phone is checked before the email.
            var samePhone = await service.Createservice(request, "acme");
            request.PhoneNumber = "555-0304";
            // With a new phone number, only the email repeats.
            var sameEmail = await service.Createservice(request, "acme");

            Assert.Equal("Phone number is already taken.", samePhone.Message);
            Assert.Equal("Email is already taken.", sameEmail.Message);
        }
    

        [Fact]
        public async Task Marketplace_lists_only_the_published_courses_of_an_admin()
        {
            using var scope = app.Scope();
            var courses = app.Get<ICourse_Service>(scope);
            var admin = await courses.CreateCourseAdmin(new Course_Createquest { courseadmin_name = "Mia", email = "mia@mail.test", phone = "555-0505", status = true });
            // Of the admin's two courses, only this one is published and given type 2 below; the
            // other stays a draft.
            var published = await courses.CreateCourse(new Create_Coursescs { courseadmin_id = admin.Courseadmin_id, course_name = "Load securing" });
            await courses.CreateCourse(new Create_Coursescs { courseadmin_id = admin.Courseadmin_id, course_name = "Draft" });
            // Publishing and the course type are set directly in the "acme" store rather than
            // through the service.
            using (var db = DBContext.GetDbContext("acme"))
            {
                var course = db.Course_Creation.Single(c => c.CourseId == published.CourseId);
                course.IsPublish = true;
                course.Course_Name = "Load securing";
                course.Course_Type_Id = 2;
                await db.SaveChangesAsync();
            }

            // A second admin gets one course, and the rows below supply that course's totals.
            var seller = await courses.CreateCourseAdmin(new Course_Createquest { courseadmin_name = "Max", email = "max@mail.test", phone = "555-0506", status = true });
            var sold = await courses.CreateCourse(new Create_Coursescs { courseadmin_id = seller.Courseadmin_id, course_name = "Night driving" });
            using (var db = DBContext.GetDbContext("acme"))
            {
                db.Course_Admin_Dis_Table.Add(new Course_Admin_Dis_Table { CourseAdminId = seller.Courseadmin_id, Course_Admin_Name = "Max" });
                // Three location rows for the one course, with roles 1, 4 and 4.
                db.Course_Admin_Dis_Location.AddRange(new[] { 1, 4, 4 }.Select(role => new Course_Admin_Dis_Location { CourseAdminId = seller.Courseadmin_id, CourseId = sold.CourseId, RoleId = role }));
                // One process row of 1 h 30 min 20 s.
                db.Course_Process_Table.Add(new Course_Process_Table { CourseId = sold.CourseId, Hours = 1, Minutes = 30, Seconds = 20 });
                // Two lecture rows for the course.
                db.Course_Content_Lecture.AddRange(new Course_Content_Lecture { CourseId = sold.CourseId }, new Course_Content_Lecture { CourseId = sold.CourseId });
                // Products for admins 8079 and 8080, both with a ten-day span from today.
                db.Product_Creation.AddRange(new[] { (8079, "Fuel cover"), (8080, "Cargo cover") }.Select(p => new Product_Creation { ProductAdminId = p.Item1, Product_Name = p.Item2, DepartureDate = DateTime.Today, ReturnDate = DateTime.Today.AddDays(10) }));
                db.Product_Admin_Dis_Table.AddRange(new Product_Admin_Dis_Table { ProductAdminId = 8079 }, new Product_Admin_Dis_Table { ProductAdminId = 8080 });
                // Location rows: 8079 with role 1, and 8080 with roles 1, 4 and 4, all on
                // ProductId 1.
                db.Product_Admin_Dis_Location.AddRange(new[] { (8079, 1), (8080, 1), (8080, 4), (8080, 4) }.Select(r => new Product_Admin_Dis_Location { ProductAdminId = r.Item1, ProductId = 1, RoleId = r.Item2 }));
                await db.SaveChangesAsync();
            }
            var marketplace = app.Get<IMarketplace_Service>(scope);

            // The admin listing with type 2 is expected to return only the published course.
            var listed = await marketplace.GetCoursesByAdminIdAsync(admin.Courseadmin_id, 2);
            // The single-argument overload is called through the concrete Marketplace_Service,
            // while the two-argument call below goes through the interface. Both are expected to
            // give the same totals.
            var detail = await ((Marketplace_Service)marketplace).GetCourseAdminCoursesById(seller.Courseadmin_id);
            var userDetail = await marketplace.GetCourseAdminCoursesById(seller.Courseadmin_id, 1);
            var product = await marketplace.GetproductAdminProductsById(8080, 1);

            Assert.Equal("Load securing", Assert.Single(listed).Course_Name);
            // Expected values: CourseHave 2 from the three location rows with roles 1, 4 and 4;
            // hours, minutes and seconds 1, 30 and 20 as stored; Total_Lesson 2 from the two
            // lectures.
            Assert.Equal((2, 1, 30, 20, 2), (detail.CourseHave, detail.TotalHour, detail.TotalMinutes, detail.TotalSeconds, detail.Total_Lesson));
            Assert.Equal((2, 1, 30, 20, 2), (userDetail.CourseHave, userDetail.TotalHour, userDetail.TotalMinutes, userDetail.TotalSeconds, userDetail.Total_Lesson));
            // Product admin 8080 is expected to report its own product name, not 8079's, and
            // usercount 2 from its rows with roles 1, 4 and 4.
            Assert.Equal(("Cargo cover", 2), (product.Product_Name, product.usercount));
        }

        [Fact]
        public async Task Subscriber_is_not_stored_when_the_payment_is_not_made()
        {
            using var scope = app.Scope();
            var service = app.Get<ISubscribers_Service>(scope);
            var plans = app.Get<IPricePlan>(scope);
            var plan = await plans.CreatePricePlan(new Create_Priceplan { pricing_plan_title = "Driver monthly", pricing_plan_price = 10m, pricing_plan_duration = 30 });
            // The plan's status is set to 10 before the subscription is attempted.
            await plans.UpdatePlanStatus(new Update_Status { product_id = plan.id, status = 10 });

            // ThrowsAnyAsync accepts any exception type. A payment intent that was not paid is
            // expected to stop the subscription.
            var refused = await Assert.ThrowsAnyAsync<Exception>(() => service.CreateSubscriptionUser(new PaymentCompleteRequest { email = "sub@mail.test", intentId = "pi_unpaid", plan_id = plan.id, amount = 10m }, "acme"));

            // The message must not mention "plan", so the failure is expected to come from the
            // payment step, not from the plan lookup.
            Assert.DoesNotContain("plan", refused.Message);
            // No subscription is expected afterwards for user 1.
            Assert.Empty(await service.GetSubscriptionsByUser(1, "acme"));
        }
    

        [Fact]
        public async Task Deleted_service_manager_loses_the_login_and_the_role()
        {
            using var scope = app.Scope();
            var service = app.Get<IUser_Management>(scope);
            var created = await service.Createservice(new Service_Request { name = "Vic", Email = "vic@mail.test", PhoneNumber = "555-0606", Password = "Secret#123", RoleName = Enumerable.Constant.ServiceManager }, "acme");

            // The first delete returns true. A second delete of the same id returns false, after
            // the Identity login is checked to be gone.
            Assert.True(await service.DeleteServiceAsync(created.id, "acme"));
            // UserManager is resolved from the same scope; FindByEmailAsync returns null when no
            // Identity user has the address.
            Assert.Null(await app.Get<Microsoft.AspNetCore.Identity.UserManager<DataLayer.Models.Authentication.User.ApplicationUser>>(scope).FindByEmailAsync("vic@mail.test"));
            Assert.False(await service.DeleteServiceAsync(created.id, "acme"));
        }
    }
}
