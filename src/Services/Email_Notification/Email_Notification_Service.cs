/*
 * Sends plain-text email over SMTP. SendEmail builds a MimeMessage from a Message and passes it to
 * Sendmessage, which connects, authenticates, sends and disconnects on every call.
 */
using BusinessRepository.IServices.IEmailNotification;
using DataLayer.Models.Email;
using MailKit.Net.Smtp;
using MimeKit;
using System;

namespace BusinessRepository.Services.Email_Notification
{
    public partial class Email_Notification_Service : IEmail_Notification
    {
        public void SendEmail(Message message)
        {
            var emailmessage = CreateMessage(message);
            Sendmessage(emailmessage);
        }

        private MimeMessage CreateMessage(Message message)
        {
            var Emailmessage = new MimeMessage();

            Emailmessage.From.Add(new MailboxAddress("Inspection Portal", "no-reply@mailer.example"));
            // Every address in message.to goes into To, while the sender name and address are
            // fixed.
            Emailmessage.To.AddRange(message.to);
            Emailmessage.Subject = message.subject;
            Emailmessage.Body = new TextPart(MimeKit.Text.TextFormat.Text) { Text = message.content };

            return Emailmessage;
        }

        private void Sendmessage(MimeMessage message)
        {
            using var client = new SmtpClient();

            try
            {
                // With useSsl false, MailKit does not open an SSL connection and upgrades with
                // STARTTLS when the server offers it.
                client.Connect(_configuration["EmailConfiguration:SmtpServer"] ?? "smtp.office365.com", int.TryParse(_configuration["EmailConfiguration:Port"], out var port) ? port : 587, false);
                var userName = _configuration["EmailConfiguration:UserName"] ?? "no-reply@mailer.example";
                if (userName != "")
                    client.Authenticate(userName, _configuration["EmailConfiguration:Password"] ?? "");
                client.Send(message);
            }
            catch (Exception ex)
            {
                // Errors are written to the console and rethrown, so SendEmail fails when
                // sending fails.
                Console.WriteLine($"Error sending email: {ex.Message}");
                throw;
            }
            finally
            {
                client.Disconnect(true);
                client.Dispose();
            }
        }
    }
}
