/*
 * Stripe operations: finding or creating customers and admin accounts, opening checkout and setup
 * flows, and saving completed payments for several subscription request kinds, each under a domain
 * name.
 */
using DataLayer.Models.Request.Subscriber;

namespace BusinessRepository.Services.IPayment
{
    public interface IStripePayment_Service
    {
        Task<Stripe.Customer> FindOrCreateCustomerAsync(string email);
        Task<Stripe.Account> FindOrCreateAdminAccountAsync(string email);
        Task<Stripe.Checkout.Session> CreateCheckoutSession(long amount, string currency, string productName);
        Task<Stripe.SetupIntent> CreateSetupIntent();
        string CompletePaymentWithIntentId(string intentId);
        Task<string> SaveCustomerPayments(PaymentCompleteRequest paymentCompleteRequest, string domainName);
        Task<string> SaveCustomerPaymentsowner(Subscription_Request paymentCompleteRequest, string domainName);
        Task<string> SaveCustomerPaymentsmarket(Subscription_Requestmarket paymentCompleteRequest, string domainName);
        Task<string> SaveCustomerPaymentscompany(Subscription_Requestcompany paymentCompleteRequest, string domainName);
        Task<string> SaveCustomerPaymentsmarketfleet(Subscription_Requestmarketfleet paymentCompleteRequest, string domainName);
        /// <summary>
        /// When Api serves this interface, the named tuple is returned as an object with
        /// StripePublicKey and StripeSecretKey keys.
        /// </summary>
        Task<(string StripePublicKey, string StripeSecretKey)> GetStripeKeysAsync(bool isLive);
    }
}
