/*
 * Holds an outgoing email's recipients, subject and body, turning plain address strings into
 * MimeKit MailboxAddress objects when it is built.
 */
using MimeKit;

namespace DataLayer.Models.Email
{
    public class Message
    {
        public List<MailboxAddress> to { get; set; }
        public string subject { get; set; }
        public string content { get; set; }

        public Message(IEnumerable<string> to, string subject, string content)
        {
            this.to = new List<MailboxAddress>();
            // Every address gets the same display name "email". A null to sequence makes Select
            // throw here.
            this.to.AddRange(to.Select(x => new MailboxAddress("email", x)));
            this.subject = subject;
            this.content = content;
        }
    }
}
