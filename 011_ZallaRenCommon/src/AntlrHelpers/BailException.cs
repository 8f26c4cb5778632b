using System;
using System.Runtime.Serialization;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// Thrown by the <see cref="BailErrorListener{T}" /> when it encounters its first error.
    /// </summary>
    [Serializable]
    public sealed class BailException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BailException" /> class.
        /// </summary>
        public BailException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BailException" /> class.
        /// </summary>
        /// <param name="message">A description of the error.</param>
        public BailException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BailException" /> class.
        /// </summary>
        /// <param name="innerException">The exception to wrap.</param>
        public BailException(Exception innerException) : base("Aborting due to error.", innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BailException" /> class.
        /// </summary>
        /// <param name="message">A description of the error.</param>
        /// <param name="innerException">The exception to wrap.</param>
        public BailException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor that lets the exception round-trip. Private is enough because
        /// the class is sealed.
        /// </summary>
        private BailException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
