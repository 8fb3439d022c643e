using System;

namespace BelviLix.Plugins
{
    /// <summary>
    /// An error of the plug-in that is reported to the user, not a fault of the program.
    /// </summary>
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException()
        {
        }

        public ApplicationException(string message)
            : base(message)
        {
        }

        public ApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
