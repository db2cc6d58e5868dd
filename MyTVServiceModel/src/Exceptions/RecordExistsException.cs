using System;

namespace MyTV.ServiceModel.Exceptions
{
    // R - RECORD EXISTS EXCEPTION
    // -----------------------

    /// <summary>
    /// Thrown by a command asked to add a record that is already stored.
    /// </summary>
    public class RecordExistsException : Exception
    {
        public RecordExistsException(string message) : base(message)
        {
        }
    }
}
