/*
 * Calls the Stripe payment service resolved from a fixture scope. Finding or creating an admin
 * account or a customer by email must return the same id when repeated, and a different email must
 * give a different customer. A new checkout session must be unpaid, keys must come from the
 * fixture's test keys, and completing an unpaid setup intent returns an error text instead of
 * throwing.
 */
using BusinessRepository.Services.IPayment;
using Xunit;

namespace BusinessRepository.Tests
{
    /// <summary>Stripe calls of the payment service, all answered by the Stripe stand-in.</summary>
    [Collection("app")]
    public class StripeTests
    {
        private readonly AppFixture app;

        public StripeTests(AppFixture app) => this.app = app;

        [Fact]
        public async Task Accounts_and_customers_are_found_again_by_email_and_nothing_is_paid()
        {
            using var scope = app.Scope();
            var service = app.Get<IStripePayment_Service>(scope);

            var account = await service.FindOrCreateAdminAccountAsync("admin@acme.test");
            var sameAccount = await service.FindOrCreateAdminAccountAsync("admin@acme.test");
            var customer = await service.FindOrCreateCustomerAsync("buyer@acme.test");
            var sameCustomer = await service.FindOrCreateCustomerAsync("buyer@acme.test");
            var otherCustomer = await service.FindOrCreateCustomerAsync("other@acme.test");
            // Stripe amounts are in the currency's smallest unit, so 1999 with "usd" is 19.99
            // dollars, and AmountTotal must echo 1999.
            var session = await service.CreateCheckoutSession(1999, "usd", "Pro");
            var keys = await service.GetStripeKeysAsync(false);

            Assert.Equal(account.Id, sameAccount.Id);
            Assert.Equal(customer.Id, sameCustomer.Id);
            Assert.NotEqual(customer.Id, otherCustomer.Id);
            Assert.Equal(("unpaid", 1999L), (session.PaymentStatus, session.AmountTotal));
            Assert.Equal(("pk_test_fixture", "sk_test_fixture"), keys);
            // The failure comes back as a returned string prefixed with "Error: ", not as an
            // exception.
            Assert.Equal("Error: Your card was declined.", service.CompletePaymentWithIntentId("seti_unpaid"));
        }
    }
}
