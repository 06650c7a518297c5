/*
 * Sends one Message through a void method, so the caller gets no result or task back.
 */
using DataLayer.Models.Email;

namespace BusinessRepository.IServices.IEmailNotification
{
    public interface IEmail_Notification
    {
        public void SendEmail(Message message);
    }
}
