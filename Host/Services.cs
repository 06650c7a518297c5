/*
 * Registers every service of the business layer under its interface, as the API resolves them.
 */
using BusinessRepository.IServices.IChecklist;
using BusinessRepository.IServices.ICompany;
using BusinessRepository.IServices.ICourse;
using BusinessRepository.IServices.ICronJob;
using BusinessRepository.IServices.IData;
using BusinessRepository.IServices.IEmailNotification;
using BusinessRepository.IServices.IInspection_Components;
using BusinessRepository.IServices.IInspection_Driver;
using BusinessRepository.IServices.IInvoice;
using BusinessRepository.IServices.IMarketplace;
using BusinessRepository.IServices.INotification;
using BusinessRepository.IServices.IPricingPlan_Service;
using BusinessRepository.IServices.IProduct;
using BusinessRepository.IServices.IQuiz;
using BusinessRepository.IServices.IRepair;
using BusinessRepository.IServices.ISubscribers;
using BusinessRepository.IServices.ISubscription_Plan;
using BusinessRepository.IServices.ITrip_Details;
using BusinessRepository.IServices.ITrip_Driver;
using BusinessRepository.IServices.ITruck_Details;
using BusinessRepository.IServices.ITutorial;
using BusinessRepository.IServices.IUserManagement;
using BusinessRepository.IServices.Otp;
using BusinessRepository.Services.Checklist;
using BusinessRepository.Services.Company;
using BusinessRepository.Services.Course;
using BusinessRepository.Services.CronJobs;
using BusinessRepository.Services.Data;
using BusinessRepository.Services.Email_Notification;
using BusinessRepository.Services.Inspection_Component_Service;
using BusinessRepository.Services.Inspection_Driver;
using BusinessRepository.Services.Invoice;
using BusinessRepository.Services.IPayment;
using BusinessRepository.Services.Marketplace;
using BusinessRepository.Services.Notification;
using BusinessRepository.Services.OTP;
using BusinessRepository.Services.Payment;
using BusinessRepository.Services.PricingPlan_Service;
using BusinessRepository.Services.Product;
using BusinessRepository.Services.Quiz;
using BusinessRepository.Services.Repair;
using BusinessRepository.Services.Subscribers;
using BusinessRepository.Services.Subscription_Plan;
using BusinessRepository.Services.Trip_Details;
using BusinessRepository.Services.Trip_Driver;
using BusinessRepository.Services.Truck_Detail;
using BusinessRepository.Services.Tutorial;
using BusinessRepository.Services.Tutorial.User;
using DataLayer.Context;
using DataLayer.Models.Authentication.User;
using Microsoft.AspNetCore.Identity;

/// <summary>
/// Every mapping here is scoped. Api resolves services through context.RequestServices, so each
/// request gets its own instances, and every resolution within that request shares them.
/// </summary>
public static class Services
{
    /// <summary>
    /// Api builds its route table only from interfaces the container reports as registered, so an
    /// interface left out here cannot be reached under /api. The route segment is the interface
    /// name, e.g. /api/IQuiz_Service/GetQuizById.
    /// </summary>
    public static void Register(IServiceCollection services, IConfiguration configuration)
    {
        // These are scoped like the services, so every service resolved in one request shares that
        // request's connection service and context factory.
        services.AddScoped<IDatabaseConnectionService, DatabaseConnectionService>();
        services.AddScoped<IChildDbContextFactory, ChildDbContextFactory>();
        services.AddScoped<ICompany_Service, Company_Service>();
        services.AddScoped<ICourse_Service, Course_Service>();
        services.AddScoped<IChecklist_Service, Checklist_Service>();
        services.AddScoped<IInspection_Component_Service, Inspection_Component_Service>();
        services.AddScoped<IInspection_OwnDriver, Inspection_OwnDriver>();
        services.AddScoped<IInvoice_Service, Invoice_Service>();
        services.AddScoped<IMarketplace_Service, Marketplace_Service>();
        services.AddScoped<INotificationService, NotificationService>();
        services.AddScoped<IEmail_Notification, Email_Notification_Service>();
        services.AddScoped<IOTPService, OTPService>();
        services.AddScoped<IPricePlan, PricePlan>();
        services.AddScoped<IProduct_Service, Product_Service>();
        services.AddScoped<IQuiz_Service, Quiz_Service>();
        services.AddScoped<IRepair_service, Repair_Service>();
        services.AddScoped<IRepairComponent_Service, RepairComponent_Service>();
        services.AddScoped<IStripePayment_Service, StripePayment_Service>();
        services.AddScoped<ISubscribers_Service, Subscriber_Service>();
        services.AddScoped<ISubscriptionplan_Service, Subscriptionplan_Service>();
        services.AddScoped<ITrip_Service, Trip_Service>();
        services.AddScoped<ITrip_OwnDriver, Trip_OwnDriver>();
        services.AddScoped<ITruck_Service, Truck_Service>();
        services.AddScoped<ITutorial_Service, Tutorial_Service>();
        services.AddScoped<IUser_Management, User_Management>();
        // This is separate from the Quartz job set up in Program.Build and serves callers that ask
        // for ICronJob.
        services.AddScoped<ICronJob, CronJobService>();
        // The concrete type is registered apart from its IEmail_Notification mapping. Asking for
        // each in the same request therefore yields two different instances.
        services.AddScoped<Email_Notification_Service>();
        // AddDbContext defaults to a scoped lifetime, matching the services that use it. No
        // options are passed here.
        services.AddDbContext<UserDbContext>();
        // AddIdentityCore adds user management and AddRoles adds role management, both without
        // cookie sign-in; authentication stays with the JWT bearer in Program.Build. Roles use int
        // keys and are stored through UserDbContext.
        services.AddIdentityCore<ApplicationUser>().AddRoles<IdentityRole<int>>().AddEntityFrameworkStores<UserDbContext>();
    }
}
