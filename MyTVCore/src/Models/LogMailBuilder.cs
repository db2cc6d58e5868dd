/*
 * Holds a mail plus recipient and attachment lists; the private constructor stops creation from
 * outside the class.
 */
using System.Collections.Generic;
using Xamarin.Essentials;

namespace MyTV.Core.Models
{
    public class LogMailBuilder
    {
        private LogMail logmail;
        private List<string> recipients;
        private List<LogMailAttachment> attachments;

        private LogMailBuilder()
        {

        }
    }
}
