/*
 * Supporting members for the Stripe payment service: payment checks before a subscription is
 * recorded, purchase ids, and the registration URL a paid subscriber is sent to. Both constructors
 * apply the Stripe settings. Each subscription request type has its own verification overload and
 * URL builder, and these differ only in the fields passed and the path used.
 */
using DataLayer.Common;
using DataLayer.Models;
using DataLayer.Models.Request.Subscriber;
using DataLayer.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Security.Cryptography;

namespace BusinessRepository.Services.Payment
{
    public partial class StripePayment_Service
    {
        private readonly IConfiguration _configuration;
        private readonly ILogger<StripePayment_Service> _logger;

        /// <summary>
        /// Leaves _configuration and _logger null. Both are read with ?. below, so nothing is
        /// logged and the URL falls back to the domain name.
        /// </summary>
        public StripePayment_Service()
        {
            StripeSettings.Apply();
        }

        public StripePayment_Service(IConfiguration configuration, ILogger<StripePayment_Service> logger)
        {
            _configuration = configuration;
            _logger = logger;
            StripeSettings.Apply();
        }

        // The payment behind each request must be a succeeded Stripe PaymentIntent for the plan's
        // price (read back from Stripe), and not one already recorded.
        private Task CreateSubscriptionResponse(PaymentCompleteRequest request, string customerId) =>
            VerifyPaymentAsync(request.intentId, request.plan_id, request.amount, customerId);

        private Task CreateSubscriptionResponse(Subscription_Request request, string customerId) =>
            VerifyPaymentAsync(request.intentId, request.plan_id, request.amount, customerId);

        private Task CreateSubscriptionResponse(Subscription_Requestmarket request, string customerId) =>
            VerifyPaymentAsync(request.intentId, request.plan_id, request.amount, customerId);

        private Task CreateSubscriptionResponse(Subscription_Requestcompany request, string customerId) =>
            VerifyPaymentAsync(request.intentId, request.plan_id, request.amount, customerId);

        private Task CreateSubscriptionResponse(Subscription_Requestmarketfleet request, string customerId) =>
            VerifyPaymentAsync(request.intentId, request.plan_id, request.amount, customerId);

        private async Task VerifyPaymentAsync(string intentId, int planId, decimal amount, string customerId)
        {
            // The Stripe check runs first, so an intent that fails it throws before the database
            // is opened.
            await new Generic_Pattern().VerifyPlanPaymentAsync(intentId, planId, amount, customerId);

            using (var context = new NORVATIAOnlineLearningContext())
            {
                // An intent id already stored as payment_identifier would let one payment pay for
                // a second subscription, so it is refused with InvalidOperationException.
                if (await context.UserPaymentDetails.AnyAsync(p => p.payment_identifier == intentId))
                    throw new InvalidOperationException("This payment has already been recorded.");
            }

            _logger?.LogInformation("Payment {IntentId} verified for plan {PlanId}", intentId, planId);
        }

        /// <summary>A purchase id: "PAY-", the PST date and time, and 8 random hex digits.</summary>
        private Task<string> GeneratePaymentId()
        {
            // Four random bytes give 8 uppercase hex digits, so two ids made in the same second
            // still differ unless the random parts collide.
            string random = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
            // The timestamp is 14 digits from year to second, so every id is 27 characters:
            // "PAY-", 14 digits, a dash and 8 hex digits.
            return Task.FromResult($"PAY-{TimeHelper.GetPstTime():yyyyMMddHHmmss}-{random}");
        }

        private Task<string> GenerateSubscriberUrl(PaymentCompleteRequest request, string domainName) =>
            Task.FromResult(BuildSubscriberUrl(domainName, "subscriber/register", request.email, request.plan_id));

        private Task<string> GenerateSubscriberUrlOwner(Subscription_Request request, string domainName) =>
            Task.FromResult(BuildSubscriberUrl(domainName, "owner/register", request.email, request.plan_id));

        private Task<string> GenerateSubscriberUrlMarket(Subscription_Requestmarket request, string domainName) =>
            Task.FromResult(BuildSubscriberUrl(domainName, "marketplace/register", request.email, request.plan_id));

        private Task<string> GenerateSubscriberUrlCompany(Subscription_Requestcompany request, string domainName) =>
            Task.FromResult(BuildSubscriberUrl(domainName, "company/register", request.email, request.plan_id));

        private Task<string> GenerateSubscriberUrlMarketFleet(Subscription_Requestmarketfleet request, string domainName) =>
            Task.FromResult(BuildSubscriberUrl(domainName, "marketplace/fleet/register", request.email, request.plan_id));

        /// <summary>
        /// The page where the paid subscriber continues: "Subscriber:BaseUrl" from configuration,
        /// else https://{domainName}, then the path, e-mail and plan.
        /// </summary>
        private string BuildSubscriberUrl(string domainName, string path, string email, int planId)
        {
            // A configured base URL wins over the domain name.
            string baseUrl = _configuration?["Subscriber:BaseUrl"];
            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                if (string.IsNullOrWhiteSpace(domainName))
                    throw new ArgumentException("The domain name is required.");
                baseUrl = $"https://{domainName}";
            }
            // A trailing slash on the base is dropped so the path joins with exactly one. The
            // e-mail is escaped, so "@" becomes "%40" and "+" becomes "%2B", and a null e-mail
            // throws.
            return $"{baseUrl.TrimEnd('/')}/{path}?email={Uri.EscapeDataString(email)}&plan_id={planId}";
        }
    }
}
