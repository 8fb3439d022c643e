// Stand-in for the host's Revit API (not the host's code): the host's exception types.
namespace Autodesk.Revit.Exceptions
{
    public partial class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message) { }
        public ArgumentException(string message, string paramName) : base(message, paramName) { }
    }

    public partial class ArgumentNullException : System.ArgumentNullException
    {
        public ArgumentNullException(string paramName) : base(paramName) { }
    }

    public class ArgumentOutOfRangeException : System.ArgumentOutOfRangeException
    {
        public ArgumentOutOfRangeException(string paramName, string message) : base(paramName, message) { }
    }

    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }

    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message) : base(message) { }
    }

    /// <summary>Thrown when the user cancels a pick or a dialog.</summary>
    public class OperationCanceledException : System.OperationCanceledException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}
