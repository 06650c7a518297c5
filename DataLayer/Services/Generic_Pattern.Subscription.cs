/*
 * Sells plans through Stripe and records the resulting subscriptions in the plans database. Each
 * of the five subscription methods checks the e-mail and has VerifyPlanPaymentAsync confirm the
 * plan, the amount and the Stripe PaymentIntent, including that the intent isn't already recorded.
 * It then takes the period from the plan's duration and stores one row through
 * SaveSubscriptionAsync. The read methods merge the marketplace and fleet-driver tables into one
 * query, then add plan titles and course-admin details from a second context. StripeSettings.Apply
 * runs before every Stripe call, and contexts are opened and disposed within the methods that use
 * them.
 */
using DataLayer.Common;
using DataLayer.Master;
using DataLayer.Models;
using DataLayer.Models.Master.Company;
using DataLayer.Models.Master.Plans;
using DataLayer.Models.Master.Subscription_table;
using DataLayer.Models.Request.Subscriber;
using Microsoft.EntityFrameworkCore;
using Stripe;

namespace DataLayer.Services
{
    /// <summary>
    /// Subscriptions and payments. A subscription is stored only after its Stripe PaymentIntent is
    /// read back from Stripe as succeeded for the plan's price; Stripe is reached through the
    /// client set up by <see cref="StripeSettings"/>.
    /// </summary>
    public partial class Generic_Pattern
    {
        /// <summary>
        /// The status that marks a plan as active when plans are looked up and that every new
        /// subscription is given; is_active and the course access check also require it.
        /// </summary>
        private const int SubscriptionActiveStatus = 10;

        /// <summary>
        /// Reads the PaymentIntent from Stripe and checks that it succeeded, that it was for the
        /// active plan's price and the amount the caller gives, and (when it names one) that it
        /// belongs to the customer. Throws otherwise; returns the plan.
        /// </summary>
        public async Task<pricing_plans> VerifyPlanPaymentAsync(string intentId, int planId, decimal amount, string customerId = null)
        {
            // Local checks come first, so a bad id, plan or amount fails before any request
            // reaches Stripe.
            if (string.IsNullOrWhiteSpace(intentId))
                throw new ArgumentException("The payment intent id is required.");

            using var context = new NORVATIAOnlineLearningContext();
            var plan = await context.pricing_plans.AsNoTracking()
                .FirstOrDefaultAsync(p => p.id == planId && p.deleted_by == null && p.status == SubscriptionActiveStatus);
            if (plan == null)
                throw new ArgumentException("The plan does not exist or is not active.");
            // The caller's amount must equal the price exactly, as decimals, before it is compared
            // with what Stripe charged.
            if (amount != plan.pricing_plan_price)
                throw new ArgumentException("The amount does not match the plan's price.");

            StripeSettings.Apply();
            var intent = await new PaymentIntentService().GetAsync(intentId);
            // GetAsync reads the intent's current state from Stripe, so only a payment Stripe
            // itself reports as succeeded passes; a status such as processing or
            // requires_payment_method is refused.
            if (intent == null || intent.Status != "succeeded")
                throw new InvalidOperationException("The payment has not been completed.");
            // Stripe amounts are in minor units, so a price of 19.99 must match an intent of 1999.
            if (intent.Amount != ToStripeMinorUnits(plan.pricing_plan_price))
                throw new InvalidOperationException("The amount paid does not match the plan's price.");
            // Checked only when both the caller and the intent name a customer.
            if (!string.IsNullOrEmpty(customerId) && !string.IsNullOrEmpty(intent.CustomerId) && intent.CustomerId != customerId)
                throw new InvalidOperationException("The payment belongs to another customer.");
            // An intent id already stored in any of the five subscription tables is refused, so
            // one payment can't create two subscriptions.
            if (await PaymentAlreadyUsedAsync(context, intentId))
                throw new InvalidOperationException("This payment has already been used for a subscription.");
            return plan;
        }

        /// <summary>
        /// Shows the pattern of all five creators: e-mail, payment check, period from the plan,
        /// then one save; the row's amount is the request's, which verification has proved equal to
        /// the plan price.
        /// </summary>
        public async Task<Subscription_System> Subscription_Caraiuser(PaymentCompleteRequest request, string domainname)
        {
            // request?.email turns a null request into the e-mail error rather than a null
            // dereference.
            RequireSubscriberEmail(request?.email);
            var plan = await VerifyPlanPaymentAsync(request.intentId, request.plan_id, request.amount);
            var (start, end) = SubscriptionPeriod(plan);
            var subscription = new Subscription_System
            {
                email = request.email,
                plan_id = plan.id,
                payment_identifier = request.intentId,
                amount = request.amount,
                domain_name = domainname,
                start_date = start,
                end_date = end,
                status = SubscriptionActiveStatus,
                created_at = start
            };
            return await SaveSubscriptionAsync(subscription);
        }

        /// <summary>
        /// Takes the same steps as Subscription_Caraiuser and stores the row in the
        /// own-registration table.
        /// </summary>
        public async Task<OwnRegistration_Subscription> Subscription(Subscription_Request request, string domainname)
        {
            RequireSubscriberEmail(request?.email);
            var plan = await VerifyPlanPaymentAsync(request.intentId, request.plan_id, request.amount);
            var (start, end) = SubscriptionPeriod(plan);
            var subscription = new OwnRegistration_Subscription
            {
                email = request.email,
                plan_id = plan.id,
                payment_identifier = request.intentId,
                amount = request.amount,
                domain_name = domainname,
                start_date = start,
                end_date = end,
                status = SubscriptionActiveStatus,
                created_at = start
            };
            return await SaveSubscriptionAsync(subscription);
        }

        /// <summary>
        /// Marketplace row, keyed to the user and course admin, which the read methods below find
        /// again through MarketSubscriptionRows.
        /// </summary>
        public async Task<Marketplace_Subscription> Subscriptionmarket(Subscription_Requestmarket request, string domainname)
        {
            RequireSubscriberEmail(request?.email);
            var plan = await VerifyPlanPaymentAsync(request.intentId, request.plan_id, request.amount);
            var (start, end) = SubscriptionPeriod(plan);
            var subscription = new Marketplace_Subscription
            {
                user_id = request.user_id,
                course_admin_id = request.course_admin_id,
                email = request.email,
                plan_id = plan.id,
                payment_identifier = request.intentId,
                amount = request.amount,
                domain_name = domainname,
                start_date = start,
                end_date = end,
                status = SubscriptionActiveStatus,
                created_at = start
            };
            return await SaveSubscriptionAsync(subscription);
        }

        /// <summary>
        /// The company row has no domain name; the company id comes from the request.
        /// </summary>
        public async Task<CompanyRegistration_Subscription> Subscriptioncompany(Subscription_Requestcompany request)
        {
            RequireSubscriberEmail(request?.email);
            var plan = await VerifyPlanPaymentAsync(request.intentId, request.plan_id, request.amount);
            var (start, end) = SubscriptionPeriod(plan);
            var subscription = new CompanyRegistration_Subscription
            {
                company_id = request.company_id,
                email = request.email,
                plan_id = plan.id,
                payment_identifier = request.intentId,
                amount = request.amount,
                start_date = start,
                end_date = end,
                status = SubscriptionActiveStatus,
                created_at = start
            };
            return await SaveSubscriptionAsync(subscription);
        }

        /// <summary>
        /// Fleet-driver row with the same fields as the marketplace one, which lets
        /// MarketSubscriptionRows merge the two tables.
        /// </summary>
        public async Task<Fleetdriver_Marketsubscription> Subscriptionmarketfleet(Subscription_Requestmarketfleet request, string domainname)
        {
            RequireSubscriberEmail(request?.email);
            var plan = await VerifyPlanPaymentAsync(request.intentId, request.plan_id, request.amount);
            var (start, end) = SubscriptionPeriod(plan);
            var subscription = new Fleetdriver_Marketsubscription
            {
                user_id = request.user_id,
                course_admin_id = request.course_admin_id,
                email = request.email,
                plan_id = plan.id,
                payment_identifier = request.intentId,
                amount = request.amount,
                domain_name = domainname,
                start_date = start,
                end_date = end,
                status = SubscriptionActiveStatus,
                created_at = start
            };
            return await SaveSubscriptionAsync(subscription);
        }

        /// <summary>Subscribers' payments, newest first, one page at a time, with the total count.</summary>
        public async Task<(List<LannobexUserWithSubscription>, int)> GetUsersWithSubscriptionAsync(UserQueryParameters queryParameters)
        {
            // A null argument is treated as default parameters; page numbers below 1 become 1, and
            // sizes below 1 become 10.
            queryParameters ??= new UserQueryParameters();
            int pageNumber = queryParameters.PageNumber < 1 ? 1 : queryParameters.PageNumber;
            int pageSize = queryParameters.PageSize < 1 ? 10 : queryParameters.PageSize;

            using var context = new NORVATIAOnlineLearningContext();
            // Left join: a payment whose plan is missing still appears, with a null plan title.
            var query = from payment in context.UserPaymentDetails
                        join plan in context.pricing_plans on payment.plan_id equals plan.id into plans
                        from plan in plans.DefaultIfEmpty()
                        select new LannobexUserWithSubscription
                        {
                            id = payment.id,
                            email = payment.emailId,
                            plan_id = payment.plan_id,
                            plan_title = plan.pricing_plan_title,
                            amount = payment.amount,
                            purchase_id = payment.purchase_id,
                            payment_identifier = payment.payment_identifier,
                            customer_id = payment.customer_Id,
                            user_type = payment.userFlag,
                            created_date = payment.createdDateTime
                        };

            if (!string.IsNullOrWhiteSpace(queryParameters.SearchTerm))
            {
                // The term is trimmed and lowered, and the e-mail is lowered too, so the match
                // ignores case.
                string search = queryParameters.SearchTerm.Trim().ToLower();
                query = query.Where(u => u.email.ToLower().Contains(search));
            }

            // Counted before paging, so the total covers every match; page 3 of size 10 then skips
            // 20 rows.
            int total = await query.CountAsync();
            var users = await query.OrderByDescending(u => u.id)
                .Skip((pageNumber - 1) * pageSize)
                .Take(pageSize)
                .ToListAsync();
            return (users, total);
        }

        /// <summary>The user's marketplace and fleet-driver subscriptions in the domain, with their course admins.</summary>
        public async Task<List<SubscriptionWithAdminDetails>> GetSubscriptionsByUser(int user_id, string domainName)
        {
            using var context = new NORVATIAOnlineLearningContext();
            // Both subscription tables come back as one query, so the filter runs in the database
            // over both.
            var rows = await MarketSubscriptionRows(context)
                .Where(s => s.user_id == user_id && s.domain_name == domainName)
                .ToListAsync();
            return await WithCourseAdminDetailsAsync(rows);
        }

        /// <summary>Removes a subscriber's payment record; false when there is none with that id.</summary>
        public async Task<bool> DeleteSubscriberById(int id)
        {
            using var context = new NORVATIAOnlineLearningContext();
            // FindAsync looks the row up by its key and tracks it, so Remove can delete it.
            var subscriber = await context.UserPaymentDetails.FindAsync(id);
            if (subscriber == null)
                return false;
            context.UserPaymentDetails.Remove(subscriber);
            await context.SaveChangesAsync();
            return true;
        }

        /// <summary>
        /// Creates a PaymentIntent for the card token and amount (in major units) and returns its
        /// client secret; the payment is completed by the client, not here.
        /// </summary>
        public async Task<string> CreatePaymentIntentAsync(string paymentMethodToken, decimal amount, string currency)
        {
            // Validation runs before StripeSettings.Apply, so bad input never reaches Stripe.
            if (string.IsNullOrWhiteSpace(paymentMethodToken))
                throw new ArgumentException("The payment method is required.");
            if (amount <= 0)
                throw new ArgumentException("The amount must be positive.");

            StripeSettings.Apply();
            // An amount of 25.50 is sent as 2550, and a blank currency becomes usd while any other
            // is lowercased; no confirmation option is set, so the intent is only created.
            var intent = await new PaymentIntentService().CreateAsync(new PaymentIntentCreateOptions
            {
                Amount = ToStripeMinorUnits(amount),
                Currency = string.IsNullOrWhiteSpace(currency) ? "usd" : currency.ToLower(),
                PaymentMethod = paymentMethodToken,
            });
            return intent.ClientSecret;
        }

        /// <summary>Creates a customer with the card token and charges it the amount (minor units).</summary>
        public async Task<ChargeResource> TestPayment(string paymentToken, CreateCustomerResource resource, long amount, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(paymentToken))
                throw new ArgumentException("The payment token is required.");
            if (resource == null || string.IsNullOrWhiteSpace(resource.Email))
                throw new ArgumentException("The customer e-mail is required.");
            if (amount <= 0)
                throw new ArgumentException("The amount must be positive.");

            StripeSettings.Apply();
            // The card token is attached to a new customer as its source, and the charge below
            // bills that customer rather than the token directly.
            var customer = await new CustomerService().CreateAsync(new CustomerCreateOptions
            {
                Email = resource.Email,
                Name = resource.Name,
                Source = paymentToken
            }, cancellationToken: cancellationToken);

            // amount goes to Stripe as given, already in minor units, with no conversion; the
            // cancellation token is passed to both calls.
            var charge = await new ChargeService().CreateAsync(new ChargeCreateOptions
            {
                Amount = amount,
                Currency = string.IsNullOrWhiteSpace(resource.Currency) ? "usd" : resource.Currency.ToLower(),
                Customer = customer.Id,
                ReceiptEmail = resource.Email,
                Description = resource.Description
            }, cancellationToken: cancellationToken);

            // Copies the charge's fields into the application's own model, so no Stripe type is
            // returned from this method.
            return new ChargeResource
            {
                ChargeId = charge.Id,
                Currency = charge.Currency,
                Amount = charge.Amount,
                CustomerId = charge.CustomerId,
                ReceiptEmail = charge.ReceiptEmail,
                Description = charge.Description,
                Status = charge.Status,
                Paid = charge.Paid
            };
        }

        /// <summary>The user's subscriptions with one course admin; BadgeCount is how many are still active.</summary>
        public async Task<SubscriptionWithBadgeCountDto> GetCourseAdminSubscriptionsAsync(int courseAdminId, int userId)
        {
            using var context = new NORVATIAOnlineLearningContext();
            // Reuses the merged query and the detail lookup; BadgeCount counts the is_active flags
            // set there.
            var rows = await MarketSubscriptionRows(context)
                .Where(s => s.course_admin_id == courseAdminId && s.user_id == userId)
                .ToListAsync();
            var subscriptions = await WithCourseAdminDetailsAsync(rows);
            return new SubscriptionWithBadgeCountDto
            {
                Subscriptions = subscriptions,
                BadgeCount = subscriptions.Count(s => s.is_active)
            };
        }

        /// <summary>
        /// The course admin's live courses, for a user who holds an active subscription with that
        /// admin; empty otherwise.
        /// </summary>
        public async Task<IEnumerable<CourseQuizDetailsDto>> GetFormattedCourseDetailsAsync(int courseAdminId, int userId)
        {
            // PST time from TimeHelper, the same clock used to set subscription periods, so end
            // dates compare on one basis.
            var now = TimeHelper.GetPstTime();
            // This context is disposed before the course context is opened, so only one is open at
            // a time.
            using (var context = new NORVATIAOnlineLearningContext())
            {
                // A row with a null end date fails the comparison and so never counts as a
                // subscription.
                bool subscribed = await MarketSubscriptionRows(context)
                    .AnyAsync(s => s.course_admin_id == courseAdminId && s.user_id == userId
                                   && s.status == SubscriptionActiveStatus && s.end_date >= now);
                if (!subscribed)
                    return new List<CourseQuizDetailsDto>();
            }

            using var master = new DataContext();
            // IsDeleted != true and Status != false also keep rows where those columns are null,
            // and Course_Name and CourseImage fill in when CourseName or ImageUrl is null.
            return await master.Courses.AsNoTracking()
                .Where(c => c.CourseAdminId == courseAdminId && c.IsDeleted != true && c.Status != false)
                .OrderBy(c => c.CourseId)
                .Select(c => new CourseQuizDetailsDto
                {
                    CourseId = c.CourseId,
                    CourseAdminId = c.CourseAdminId,
                    CourseName = c.CourseName ?? c.Course_Name,
                    Description = c.Description,
                    ImageUrl = c.ImageUrl ?? c.CourseImage,
                    Duration = c.Duration,
                    NumberOfVideos = c.NumberOfVideos,
                    CategoryName = c.Category.Name
                })
                .ToListAsync();
        }

        /// <summary>
        /// Gives both market subscription tables one shape, so their rows can be concatenated into
        /// a single query.
        /// </summary>
        private sealed class MarketSubscriptionRow
        {
            public int id { get; set; }
            public int user_id { get; set; }
            public int course_admin_id { get; set; }
            public int plan_id { get; set; }
            public decimal amount { get; set; }
            public string domain_name { get; set; }
            public DateTime? start_date { get; set; }
            public DateTime? end_date { get; set; }
            public int status { get; set; }
        }

        /// <summary>
        /// Concat becomes a union of the two tables in one query; ids come from each table's own
        /// key, so a marketplace and a fleet-driver subscription can share an id.
        /// </summary>
        private static IQueryable<MarketSubscriptionRow> MarketSubscriptionRows(NORVATIAOnlineLearningContext context) =>
            context.Marketplace_Subscription.Select(s => new MarketSubscriptionRow
            {
                id = s.id, user_id = s.user_id, course_admin_id = s.course_admin_id, plan_id = s.plan_id, amount = s.amount,
                domain_name = s.domain_name, start_date = s.start_date, end_date = s.end_date, status = s.status
            }).Concat(context.Fleetdriver_Marketsubscription.Select(s => new MarketSubscriptionRow
            {
                id = s.id, user_id = s.user_id, course_admin_id = s.course_admin_id, plan_id = s.plan_id, amount = s.amount,
                domain_name = s.domain_name, start_date = s.start_date, end_date = s.end_date, status = s.status
            }));

        /// <summary>
        /// Looks up plan titles and course admins for all rows at once, with two queries over the
        /// distinct ids instead of one per row, then joins them in memory.
        /// </summary>
        private static async Task<List<SubscriptionWithAdminDetails>> WithCourseAdminDetailsAsync(List<MarketSubscriptionRow> rows)
        {
            var planIds = rows.Select(r => r.plan_id).Distinct().ToList();
            var adminIds = rows.Select(r => r.course_admin_id).Distinct().ToList();

            Dictionary<int, string> planTitles;
            // Plan titles are read through the plans context and admins through DataContext, each
            // context disposed after its query.
            using (var context = new NORVATIAOnlineLearningContext())
            {
                planTitles = await context.pricing_plans.AsNoTracking()
                    .Where(p => planIds.Contains(p.id))
                    .ToDictionaryAsync(p => p.id, p => p.pricing_plan_title);
            }

            using var master = new DataContext();
            var admins = await master.Courseadmins.AsNoTracking()
                .Where(a => adminIds.Contains(a.CourseAdminId))
                .ToDictionaryAsync(a => a.CourseAdminId);

            var now = TimeHelper.GetPstTime();
            // Sorted in memory by start date, newest first; a missing admin or plan leaves the
            // name, e-mail, image or title null.
            return rows.OrderByDescending(r => r.start_date).Select(r =>
            {
                admins.TryGetValue(r.course_admin_id, out var admin);
                planTitles.TryGetValue(r.plan_id, out var title);
                return new SubscriptionWithAdminDetails
                {
                    subscription_id = r.id,
                    user_id = r.user_id,
                    plan_id = r.plan_id,
                    plan_title = title,
                    amount = r.amount,
                    start_date = r.start_date,
                    end_date = r.end_date,
                    status = r.status,
                    is_active = r.status == SubscriptionActiveStatus && r.end_date >= now,
                    course_admin_id = r.course_admin_id,
                    course_admin_name = admin?.CourseAdminName,
                    course_admin_email = admin?.Email,
                    course_admin_image = admin?.ProfileImage
                };
            }).ToList();
        }

        /// <summary>
        /// The awaits are chained with ||, so the checks run one after another and stop at the
        /// first table that holds the intent id.
        /// </summary>
        private static async Task<bool> PaymentAlreadyUsedAsync(NORVATIAOnlineLearningContext context, string intentId) =>
            await context.Subscription_System.AnyAsync(s => s.payment_identifier == intentId)
            || await context.OwnRegistration_Subscription.AnyAsync(s => s.payment_identifier == intentId)
            || await context.Marketplace_Subscription.AnyAsync(s => s.payment_identifier == intentId)
            || await context.CompanyRegistration_Subscription.AnyAsync(s => s.payment_identifier == intentId)
            || await context.Fleetdriver_Marketsubscription.AnyAsync(s => s.payment_identifier == intentId);

        /// <summary>
        /// context.Add finds the entity set from the object's type, so one helper serves all five
        /// subscription kinds.
        /// </summary>
        private static async Task<T> SaveSubscriptionAsync<T>(T subscription) where T : class
        {
            using var context = new NORVATIAOnlineLearningContext();
            context.Add(subscription);
            await context.SaveChangesAsync();
            return subscription;
        }

        /// <summary>
        /// The duration counts days: a plan of 30 gives an end date 30 days after the start, and
        /// the start is the PST time also stored as created_at.
        /// </summary>
        private static (DateTime start, DateTime end) SubscriptionPeriod(pricing_plans plan)
        {
            var start = TimeHelper.GetPstTime();
            return (start, start.AddDays(plan.pricing_plan_duration));
        }

        /// <summary>
        /// Every creator calls this first, before any database or Stripe work.
        /// </summary>
        private static void RequireSubscriberEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new ArgumentException("Email is required.");
        }

        /// <summary>
        /// Multiplies by 100 and rounds halves away from zero, so 10.005 gives 1001 and 19.99 gives
        /// 1999; the result is both compared with and sent as Stripe's integer amount.
        /// </summary>
        private static long ToStripeMinorUnits(decimal amount) => (long)Math.Round(amount * 100m, MidpointRounding.AwayFromZero);
    }
}
