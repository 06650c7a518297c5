/*
 * Wraps Stripe calls for customers, connected accounts, checkout sessions, setup intents and
 * charges, and records subscription payments in the database. The Stripe service objects are
 * created without an explicit client, so they use the global StripeConfiguration.ApiKey.
 * StripeService.InitializeStripeApiKeyAsync sets that key from values fetched over HTTP by
 * GetStripeKeysAsync, and it must be set before those calls. The SaveCustomerPayments variants
 * share one sequence: check the email, find or create the Stripe customer by email, call
 * CreateSubscriptionResponse, store a UserPaymentDetails row tagged with a user type, then build
 * and return a subscriber URL.
 */
using BusinessRepository.Services.IPayment;
using Stripe.Checkout;
using System.Text;
using System.Text.Json;
using DataLayer.Models.Request.Subscriber;
using System.Threading.Tasks;
using Stripe;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using DataLayer.Models;
using DataLayer.Common;
using DataLayer.Models.User;
namespace BusinessRepository.Services.Payment
{
    public partial class StripePayment_Service : IStripePayment_Service
    {

        /// <summary>
        /// Asks Stripe only for customers with this exact email and reuses the first one returned.
        /// A new customer is created only when none comes back, so repeated payments from one email
        /// share a customer id.
        /// </summary>
        public async Task<Stripe.Customer> FindOrCreateCustomerAsync(string email)
        {
            try
            {
                var customerService = new CustomerService();
                var customerOptions = new CustomerListOptions
                {
                    Email = email
                };

                var customers = await customerService.ListAsync(customerOptions);
                var existingCustomer = customers.FirstOrDefault();

                if (existingCustomer != null)
                {
                    return existingCustomer;
                }

                var newCustomerOptions = new CustomerCreateOptions
                {
                    Email = email,
                    Description = $"Customer for {email}",
                };

                return await customerService.CreateAsync(newCustomerOptions);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Unlike the customer lookup, the list request sends no email filter. The email is
        /// compared in memory against the accounts returned by this one list call, and a new
        /// individual Express account is created when none match.
        /// </summary>
        public async Task<Stripe.Account> FindOrCreateAdminAccountAsync(string email)
        {
            try
            {
                var accountService = new AccountService();
                var accountOptions = new AccountListOptions();

                var accounts = await accountService.ListAsync(accountOptions);
                var existingAccount = accounts.FirstOrDefault(a => a.Email == email);

                if (existingAccount != null)
                {
                    return existingAccount;
                }

                var newAccountOptions = new AccountCreateOptions
                {
                    Email = email,
                    Type = "express",
                    BusinessType = "individual",
                    
               
                };

                return await accountService.CreateAsync(newAccountOptions);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Builds a one-off card checkout session with a single line item of quantity 1, priced
        /// inline from the arguments rather than from a stored price. For example, amount 1999 with
        /// currency "usd" charges 19.99 dollars once.
        /// </summary>
        public async Task<Stripe.Checkout.Session> CreateCheckoutSession(long amount, string currency, string productName)

        {
            try
            {
                var options = new Stripe.Checkout.SessionCreateOptions
                {
                    PaymentMethodTypes = new List<string> { "card" },
                    LineItems = new List<SessionLineItemOptions>
                {
                    new SessionLineItemOptions
                    {
                        PriceData = new SessionLineItemPriceDataOptions
                        {
                            Currency = currency,
                            ProductData = new SessionLineItemPriceDataProductDataOptions
                            {
                                Name = productName,
                            },
                            UnitAmount = amount, // amount in cents
                        },
                        Quantity = 1,
                    },
                },
                    Mode = "payment",
                    SuccessUrl = "https://example.com/success",
                    CancelUrl = "https://example.com/cancel",
                };

                var service = new Stripe.Checkout.SessionService();
                return await service.CreateAsync(options);
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Creates a card-only SetupIntent with no customer or amount attached, and returns the
        /// object Stripe sends back.
        /// </summary>
        public async Task<SetupIntent> CreateSetupIntent()
        {
            try
            {
                var options = new SetupIntentCreateOptions
                {
                    PaymentMethodTypes = new List<string> { "card" },
                };

                var service = new SetupIntentService();
                return await service.CreateAsync(options);
            }catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Runs synchronously and never throws. Every failure, including a Stripe error, becomes a
        /// returned string that starts with "Error: ", so callers must read the text to tell
        /// success from failure.
        /// </summary>
        public   string CompletePaymentWithIntentId(string intentId)
        {
            try
            {
                // StripeSettings.Apply() runs before the first Stripe request in this method; the
                // other methods here do not call it.
                StripeSettings.Apply();


                // Retrieve the SetupIntent with expanded payment_method
                var options = new SetupIntentGetOptions
                {
                    Expand = new List<string> { "payment_method" }
                };

                var service = new SetupIntentService();

                // Retrieve the SetupIntent
                var setupIntent =  service.Get(intentId, options);
                // Create a Customer
                var customerOptions = new CustomerCreateOptions
                {
                    PaymentMethod = setupIntent.PaymentMethodId,
                    Email = "billing@portal.example",
                    InvoiceSettings = new CustomerInvoiceSettingsOptions
                    {
                        DefaultPaymentMethod = setupIntent.PaymentMethodId
                    }
                };

                // A new customer is created on every call rather than looked up. The intent's
                // payment method is attached to it and set as the invoice default, so the charge
                // below can bill that customer.
                var customerService = new CustomerService();
                var customer =  customerService.Create(customerOptions);

                // Create a Charge
                var chargeOptions = new ChargeCreateOptions
                {
                    Amount = 2000, // Amount in cents
                    Currency = "usd",
                    Customer = customer.Id,
                };

                // The fixed 2000 with currency usd is 20.00 dollars.
                var chargeService = new ChargeService();
                var charge = chargeService.Create(chargeOptions);


                return "Payment processed successfully.";
            }
            catch (Exception ex)
            {
                return $"Error: {ex.Message}";
            }
        }



        public async Task<string> SaveCustomerPayments(PaymentCompleteRequest paymentCompleteRequest, string domainName)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                // The email check comes before any Stripe or database call, so a missing email
                // creates nothing in Stripe or in the database.
                if (string.IsNullOrEmpty(paymentCompleteRequest.email))
                {
                    // This ArgumentException is caught below and rethrown as a plain Exception
                    // whose message starts with "Payment argument error:", without the original as
                    // inner exception. Any other failure is rethrown with its message prefixed and
                    // the original kept as InnerException.
                    throw new ArgumentException("Email is required.");
                }

                // Find or create customer
                 var customer = await FindOrCreateCustomerAsync(paymentCompleteRequest.email);

                // Create subscription response
                 await CreateSubscriptionResponse(paymentCompleteRequest, customer.Id);

                // Create user payment details
                var userPaymentDetails = new UserPaymentDetails
                {
                    emailId = paymentCompleteRequest.email,
                    payment_identifier = paymentCompleteRequest.intentId,
                    plan_id = paymentCompleteRequest.plan_id,
                    purchase_id = await GeneratePaymentId(),
                    amount = paymentCompleteRequest.amount,
                    createdDateTime = TimeHelper.GetPstTime(),
                    userFlag = UserType.SubscriberUser,
                    customer_Id = customer.Id,
                };

                // Save user payment details
                context.Add(userPaymentDetails);
                // The payment row is committed before GenerateSubscriberUrl runs, and the Stripe
                // customer and the CreateSubscriptionResponse call happen earlier still. A failure
                // in a later step leaves the earlier effects in place, because nothing here undoes
                // them.
                await context.SaveChangesAsync();

                // Generate URL
                string url = await GenerateSubscriberUrl(paymentCompleteRequest, domainName);
                return url;
            }
            catch (ArgumentException argEx)
            {
                // Specific handling for argument-related exceptions
                throw new Exception($"Payment argument error: {argEx.Message}");
            }
            catch (Exception ex)
            {
                // Generic exception handling with more detail
                throw new Exception($"Error in SaveCustomerPayments: {ex.Message}", ex);
            }
        }


        /// <summary>
        /// Follows the same steps as SaveCustomerPayments for a Subscription_Request. It tags the
        /// row UserType.SubscriberUserOwner and builds the URL with GenerateSubscriberUrlOwner.
        /// Here every failure, including the missing-email ArgumentException, leaves the method as
        /// the caught exception object itself rather than wrapped.
        /// </summary>
        public async Task<string> SaveCustomerPaymentsowner(Subscription_Request paymentCompleteRequest, string domainName)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                if (string.IsNullOrEmpty(paymentCompleteRequest.email))
                {
                    throw new ArgumentException("Email is required.");
                }

                Stripe.Customer? customer = null;
                try
                {
                    // If the lookup throws, the exception leaves the method, so customer is
                    // non-null by the time customer.Id is read.
                    customer = await FindOrCreateCustomerAsync(paymentCompleteRequest.email);
                }
                catch (Exception ex) { throw ex; }
                try
                {
                    await CreateSubscriptionResponse(paymentCompleteRequest, customer.Id);
                }
                catch (Exception ex) { throw ex; }




                // purchase_id comes from GeneratePaymentId and createdDateTime from
                // TimeHelper.GetPstTime(). payment_identifier stores the request's intentId.
                var userPaymentDetails = new UserPaymentDetails
                {
                    emailId = paymentCompleteRequest.email,
                    payment_identifier = paymentCompleteRequest.intentId,
                    plan_id = paymentCompleteRequest.plan_id,
                    purchase_id = await GeneratePaymentId(),
                    amount = paymentCompleteRequest.amount,
                    createdDateTime = TimeHelper.GetPstTime(),
                    userFlag = UserType.SubscriberUserOwner,
                    customer_Id = customer.Id,
                };

                context.Add(userPaymentDetails);
                await context.SaveChangesAsync();

                string url = await GenerateSubscriberUrlOwner(paymentCompleteRequest, domainName);
                return url;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same steps for a Subscription_Requestmarket: the row is tagged
        /// UserType.Subscriber_Marketing and the URL comes from GenerateSubscriberUrlMarket.
        /// </summary>
        public async Task<string> SaveCustomerPaymentsmarket(Subscription_Requestmarket paymentCompleteRequest, string domainName)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                if (string.IsNullOrEmpty(paymentCompleteRequest.email))
                {
                    throw new ArgumentException("Email is required.");
                }

                Stripe.Customer? customer = null;
                try
                {
                    customer = await FindOrCreateCustomerAsync(paymentCompleteRequest.email);
                }
                catch (Exception ex) { throw ex; }
                try
                {
                   await CreateSubscriptionResponse(paymentCompleteRequest, customer.Id);
                }
                catch (Exception ex) { throw ex; }


                var userPaymentDetails = new UserPaymentDetails
                {
                    emailId = paymentCompleteRequest.email,
                    payment_identifier = paymentCompleteRequest.intentId,
                    plan_id = paymentCompleteRequest.plan_id,
                    purchase_id = await GeneratePaymentId(),
                    amount = paymentCompleteRequest.amount,
                    createdDateTime = TimeHelper.GetPstTime(),
                    userFlag = UserType.Subscriber_Marketing,
                    customer_Id = customer.Id,
                };

                context.Add(userPaymentDetails);
                await context.SaveChangesAsync();

                string url = await GenerateSubscriberUrlMarket(paymentCompleteRequest, domainName);
                return url;


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Same steps for a Subscription_Requestcompany, with the URL built by
        /// GenerateSubscriberUrlCompany. The stored row carries UserType.Subscriber_Marketing, the
        /// same flag the marketing variant writes.
        /// </summary>
        public async Task<string> SaveCustomerPaymentscompany(Subscription_Requestcompany paymentCompleteRequest, string domainName)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                if (string.IsNullOrEmpty(paymentCompleteRequest.email))
                {
                    throw new ArgumentException("Email is required.");
                }

                Stripe.Customer? customer = null;
                try
                {
                    customer = await FindOrCreateCustomerAsync(paymentCompleteRequest.email);
                }
                catch (Exception ex) { throw ex; }
                try
                {
                    await CreateSubscriptionResponse(paymentCompleteRequest, customer.Id);
                }
                catch (Exception ex) { throw ex; }


                var userPaymentDetails = new UserPaymentDetails
                {
                    emailId = paymentCompleteRequest.email,
                    payment_identifier = paymentCompleteRequest.intentId,
                    plan_id = paymentCompleteRequest.plan_id,
                    purchase_id = await GeneratePaymentId(),
                    amount = paymentCompleteRequest.amount,
                    createdDateTime = TimeHelper.GetPstTime(),
                    userFlag = UserType.Subscriber_Marketing,
                    customer_Id = customer.Id,
                };

                context.Add(userPaymentDetails);
                await context.SaveChangesAsync();

                string url = await GenerateSubscriberUrlCompany(paymentCompleteRequest, domainName);
                return url;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same steps for a Subscription_Requestmarketfleet: the row is tagged
        /// UserType.Subscriber_MarketFleet and the URL comes from GenerateSubscriberUrlMarketFleet.
        /// </summary>
        public async Task<string> SaveCustomerPaymentsmarketfleet(Subscription_Requestmarketfleet paymentCompleteRequest, string domainName)
        {
            try
            {
                using var context = new NORVATIAOnlineLearningContext();

                if (string.IsNullOrEmpty(paymentCompleteRequest.email))
                {
                    throw new ArgumentException("Email is required.");
                }

                Stripe.Customer? customer = null;
                try
                {
                    customer = await FindOrCreateCustomerAsync(paymentCompleteRequest.email);
                }
                catch (Exception ex) { throw ex; }
                try
                {
                    await CreateSubscriptionResponse(paymentCompleteRequest, customer.Id);
                }
                catch (Exception ex) { throw ex; }

                var userPaymentDetails = new UserPaymentDetails
                {
                    emailId = paymentCompleteRequest.email,
                    payment_identifier = paymentCompleteRequest.intentId,
                    plan_id = paymentCompleteRequest.plan_id,
                    purchase_id = await GeneratePaymentId(),
                    amount = paymentCompleteRequest.amount,
                    createdDateTime = TimeHelper.GetPstTime(),
                    userFlag =UserType.Subscriber_MarketFleet,
                    customer_Id = customer.Id,
                };

                context.Add(userPaymentDetails);
                await context.SaveChangesAsync();

                string url = await GenerateSubscriberUrlMarketFleet(paymentCompleteRequest, domainName);
                return url;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Fetches both keys from an endpoint under StripeSettings.KeysBaseUrl. The flag is
        /// formatted into the path with bool.ToString, giving "True" or "False".
        /// </summary>
        public async Task<(string StripePublicKey, string StripeSecretKey)> GetStripeKeysAsync(bool isLive)
        {
            try
            {
                var httpClient = new HttpClient();
                var response = await httpClient.GetAsync($"{StripeSettings.KeysBaseUrl}/api/StripeSubscription/GetStripeKeys/{isLive}");

                // A non-success status throws HttpRequestException here, before any parsing.
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                var json = JsonDocument.Parse(content).RootElement;

                // GetProperty throws KeyNotFoundException if the response JSON lacks either
                // property, and it matches names case-sensitively.
                var stripePublicKey = json.GetProperty("stripePublicKey").GetString();
                var stripeSecretKey = json.GetProperty("stripeSecretKey").GetString();

                return (stripePublicKey, stripeSecretKey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }


    /// <summary>
    /// Sets the process-wide StripeConfiguration.ApiKey, which every Stripe service created with
    /// new above uses. Only the secret key is applied, and a later call with a different isLive
    /// replaces it for all callers.
    /// </summary>
    public class StripeService
    {
        public async Task InitializeStripeApiKeyAsync(bool isLive)
        {
            try
            {
                var StripePayment_Service = new StripePayment_Service();
                var (publicKey, secretKey) = await StripePayment_Service.GetStripeKeysAsync(isLive);
                StripeConfiguration.ApiKey = secretKey;

            }catch (Exception ex) { throw ex; }
        }
    }
}
