/*
 * Holds the parts of a log email (subject, recipients, body and attachments), each stored in a
 * private field through a write-only property.
 */
using System.Collections.Generic;

namespace MyTV.Core.Models
{
    public class LogMail
    {
        private string subject;
        private IEnumerable<string> recipients;
        private string messageBody;
        private IEnumerable<LogMailAttachment> attachments;

        /// <summary>
        /// No property has a getter, so none of these values can be read back through the shown
        /// members.
        /// </summary>
        public string Subject { set => subject = value; }
        public IEnumerable<string> Recipients { set => recipients = value; }
        public string MessageBody { set => messageBody = value; }
        public IEnumerable<LogMailAttachment> Attachments { set => attachments = value; }
    }
}
