using Microsoft.Extensions.Configuration;
using Stripe;

namespace DataLayer.Common
{
    /// <summary>
    /// Points Stripe.net at the key and API base from configuration ("Stripe:SecretKey",
    /// "Stripe:ApiBase"), and where the keys are asked for ("Stripe:KeysBaseUrl"). The start calls
    /// <see cref="Configure"/>, which applies them; the payment code calls <see cref="Apply"/> again
    /// before it reaches Stripe, so a key set elsewhere does not leave the configured client replaced.
    /// </summary>
    public static class StripeSettings
    {
        public static string SecretKey { get; private set; }
        public static string ApiBase { get; private set; }
        public static string KeysBaseUrl { get; private set; }

        public static void Configure(IConfiguration configuration)
        {
            SecretKey = configuration["Stripe:SecretKey"];
            ApiBase = configuration["Stripe:ApiBase"];
            KeysBaseUrl = configuration["Stripe:KeysBaseUrl"];
            Apply();
        }

        public static void Apply()
        {
            if (string.IsNullOrWhiteSpace(SecretKey))
                return;
            var apiBase = string.IsNullOrWhiteSpace(ApiBase) ? null : ApiBase.TrimEnd('/');
            StripeConfiguration.StripeClient = new StripeClient(SecretKey, apiBase: apiBase);
        }
    }
}
