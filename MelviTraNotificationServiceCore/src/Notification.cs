/*
 * Holds one notification's text fields and badge count, filled through write-only properties after
 * construction.
 */
namespace MelviTra.NotificationService.Core
{
    public class Notification
    {
        private string entityUrn;
        private string title;
        private string subtitle;
        private string body;
        private int badge;

        /// <summary>
        /// Setters only: outside code can assign values but cannot read them back here.
        /// </summary>
        public string EntityUrn { set { entityUrn = value; } }
        public string Title { set { title = value; } }
        public string Subtitle { set { subtitle = value; } }
        public string Body { set { body = value; } }
        public int Badge { set { badge = value; } }

        public Notification()
        {
        }
    }
}
