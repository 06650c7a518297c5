/*
 * Declares the subscription and payment contract, with one create call per subscriber kind. Each
 * create takes its own request type and returns its own subscription record. Only some calls take
 * a domain name, and CreateSubscriptioncompany does not. Payment is split between creating an
 * intent from a payment method token and a charge made through TestPayment.
 */
using DataLayer.Master;
using DataLayer.Models.Request.Subscriber;

namespace BusinessRepository.IServices.ISubscribers
{
    public interface ISubscribers_Service
    {
        Task<Subscription_System> CreateSubscriptionUser(PaymentCompleteRequest subscription_Create, string domainname);
        /// <summary>
        /// Returns the matching users and an int count as an unnamed tuple, so callers read the two
        /// parts by position.
        /// </summary>
        Task<(List<LannobexUserWithSubscription>, int)> GetUsersWithSubscriptionAsync(UserQueryParameters queryParameters);
        Task<List<SubscriptionWithAdminDetails>> GetSubscriptionsByUser(int user_id, string domainName);
        Task<bool> DeleteSubscriber(int id);
        Task<DataLayer.Models.Master.Subscription_table.OwnRegistration_Subscription> CreateSubscriptionowner(Subscription_Request subscription_Create, string domainname);
        /// <summary>
        /// The currency falls back to "usd" when the caller leaves it out. The amount here is a
        /// decimal, while TestPayment takes a long amount and a CancellationToken.
        /// </summary>
        Task<string> CreatePaymentIntentAsync(string paymentMethodToken, decimal amount, string currency = "usd");
        Task<DataLayer.Models.Master.Subscription_table.Marketplace_Subscription> CreateSubscriptionmarket(Subscription_Requestmarket subscription_Create, string domainname);
        Task<DataLayer.Models.Master.Subscription_table.CompanyRegistration_Subscription> CreateSubscriptioncompany(Subscription_Requestcompany subscription_Create);
        Task<DataLayer.Models.Master.Plans.Fleetdriver_Marketsubscription> CreateSubscriptionmarketfleet(Subscription_Requestmarketfleet subscription_Create, string domainname);
        Task<ChargeResource> TestPayment(string paymentToken, CreateCustomerResource resource, long amount, CancellationToken cancellationToken);
        Task<SubscriptionWithBadgeCountDto> GetCourseAdminSubscriptionsAsync(int courseAdminId, int userId);
        Task<IEnumerable<CourseQuizDetailsDto>> GetFormattedCourseDetailsAsync(int courseAdminId, int userId);
    }
}
