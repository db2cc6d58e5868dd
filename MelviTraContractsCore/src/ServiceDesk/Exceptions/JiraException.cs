using System;

namespace MelviTra.Contracts.Core.ServiceDesk.Exceptions
{
    /// <summary>
    /// The help desk refused or failed a call.
    /// </summary>
    public class JiraException : Exception
    {
        public JiraException(string message) : base(message)
        {
        }
    }
}
