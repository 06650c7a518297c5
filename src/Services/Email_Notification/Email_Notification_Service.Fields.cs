/*
 * Keeps the IConfiguration injected into the e-mail notification service.
 */
using Microsoft.Extensions.Configuration;

namespace BusinessRepository.Services.Email_Notification
{
    public partial class Email_Notification_Service
    {
        private readonly IConfiguration _configuration;

        public Email_Notification_Service(IConfiguration configuration)
        {
            _configuration = configuration;
        }
    }
}
