using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Description of OpenMPWithMultipleAppdomainsException.
    /// </summary>
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        #region Serialization Constructor
        /// <summary>
        /// Initializes a new instance of the OpenMPWithMultipleAppdomainsException class with serialized data.
        /// </summary>
        /// <param name="info">
        /// The object that holds the serialized object data.
        /// </param>
        /// <param name="context">
        /// The contextual information about the source or destination.
        /// </param>
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="OpenMPWithMultipleAppdomainsException"/> class.
        /// </summary>
        public OpenMPWithMultipleAppdomainsException() : base()
        {

        }
    }
}
