/*
 * Exposes subscription, payment and course-subscription operations behind ISubscribers_Service by
 * forwarding each call to a newly built Generic_Pattern and returning its result unchanged. No
 * method here checks its arguments, catches exceptions or stores anything, so validation,
 * persistence and failure handling are left to Generic_Pattern and the callers. The class has no
 * fields, so its calls need no particular order.
 */
using BusinessRepository.IServices.ISubscribers;
using DataLayer.Master;
using DataLayer.Models.Child.Repair;
using DataLayer.Models.Request.Subscriber;
using DataLayer.Services;
using Microsoft.EntityFrameworkCore;

namespace BusinessRepository.Services.Subscribers
{
    public class Subscriber_Service : ISubscribers_Service
    {
        /// <summary>
        /// Passes the payment-completion request and the domain name as given to
        /// Generic_Pattern.Subscription_Caraiuser and returns the Subscription_System it produces.
        /// </summary>
        public async Task<DataLayer.Models.Request.Subscriber.Subscription_System> CreateSubscriptionUser(DataLayer.Models.Request.Subscriber.PaymentCompleteRequest subscription_Create, string domainname)
        {
            return await new Generic_Pattern().Subscription_Caraiuser(subscription_Create, domainname);
        }

        /// <summary>
        /// The tuple comes back as is; the int is not computed here, so its meaning is set by
        /// Generic_Pattern.GetUsersWithSubscriptionAsync from the same queryParameters.
        /// </summary>
        public async Task<(List<LannobexUserWithSubscription>, int)> GetUsersWithSubscriptionAsync(UserQueryParameters queryParameters)
        {
            return await new Generic_Pattern().GetUsersWithSubscriptionAsync(queryParameters);
        }

        public async Task<List<SubscriptionWithAdminDetails>> GetSubscriptionsByUser(int user_id, string domainName)
        {
            return await new Generic_Pattern().GetSubscriptionsByUser(user_id, domainName);
        }

        /// <summary>
        /// The bool is whatever DeleteSubscriberById reports; no existence check is made here
        /// before or after the delete.
        /// </summary>
        public async Task<bool> DeleteSubscriber(int id)
        {
            return await new Generic_Pattern().DeleteSubscriberById(id);
        }

        /// <summary>
        /// Owner subscriptions go through Generic_Pattern.Subscription, not a method named for
        /// owners, and yield an OwnRegistration_Subscription.
        /// </summary>
        public async Task<DataLayer.Models.Master.Subscription_table.OwnRegistration_Subscription> CreateSubscriptionowner(Subscription_Request subscription_Create, string domainname)
        {
            return await new Generic_Pattern().Subscription(subscription_Create, domainname);
        }

        /// <summary>
        /// Callers that omit currency get "usd"; the decimal amount is forwarded without
        /// conversion, so any change of units is left to Generic_Pattern.
        /// </summary>
        public async Task<string> CreatePaymentIntentAsync(string paymentMethodToken, decimal amount, string currency = "usd")
        {
            return await new Generic_Pattern().CreatePaymentIntentAsync(paymentMethodToken,amount,currency);
        }

        public async Task<DataLayer.Models.Master.Subscription_table.Marketplace_Subscription> CreateSubscriptionmarket(Subscription_Requestmarket subscription_Create, string domainname)
        {
            return await new Generic_Pattern().Subscriptionmarket(subscription_Create, domainname);
        }

        /// <summary>
        /// Unlike the user, owner, market and fleet variants, the company path takes no domain
        /// name.
        /// </summary>
        public async Task<DataLayer.Models.Master.Subscription_table.CompanyRegistration_Subscription> CreateSubscriptioncompany(Subscription_Requestcompany subscription_Create)
        {
            return await new Generic_Pattern().Subscriptioncompany(subscription_Create);
        }

        public async Task<DataLayer.Models.Master.Plans.Fleetdriver_Marketsubscription> CreateSubscriptionmarketfleet(Subscription_Requestmarketfleet subscription_Create, string domainname)
        {
            return await new Generic_Pattern().Subscriptionmarketfleet(subscription_Create, domainname);
        }
      


        /// <summary>
        /// The amount here is a long, unlike the decimal in CreatePaymentIntentAsync; the
        /// cancellation token is handed on and not observed in this method.
        /// </summary>
        public async Task<ChargeResource> TestPayment(string paymentToken, CreateCustomerResource resource, long amount, CancellationToken cancellationToken)
        {
            return await new Generic_Pattern().TestPayment(paymentToken,resource,amount,cancellationToken);
        }

        /// <summary>
        /// Both ids keep their order when passed on; swapping courseAdminId and userId would query
        /// with the roles reversed.
        /// </summary>
        public async Task<DataLayer.Models.Request.Subscriber.SubscriptionWithBadgeCountDto> GetCourseAdminSubscriptionsAsync(int courseAdminId, int userId)
        {
            return await new Generic_Pattern().GetCourseAdminSubscriptionsAsync(courseAdminId, userId);
        }
        /// <summary>
        /// Takes the same two ids as GetCourseAdminSubscriptionsAsync and returns the DTO sequence
        /// with no further shaping here.
        /// </summary>
        public async Task<IEnumerable<DataLayer.Models.Request.Subscriber.CourseQuizDetailsDto>> GetFormattedCourseDetailsAsync(int courseAdminId, int userId)
        {
            return await new Generic_Pattern().GetFormattedCourseDetailsAsync(courseAdminId, userId);
        }
    }
}
