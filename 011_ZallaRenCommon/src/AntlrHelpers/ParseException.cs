using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ZallaRen.Common.Extensions;

using JetBrains.Annotations;

namespace ZallaRen.Common.AntlrHelpers
{
    /// <summary>
    /// Thrown when there were one or more parse errors.
    /// </summary>
    [Serializable]
    public class ParseException : AggregateException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException" />.
        /// </summary>
        public ParseException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException" />.
        /// </summary>
        /// <param name="errors">The list of errors.</param>
        public ParseException([NotNull] IReadOnlyCollection<ErrorData> errors)
            : this(errors.FirstOrDefault()?.MessageWithLocationInfo, errors)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException" />.
        /// </summary>
        /// <param name="message">A description of the error.</param>
        public ParseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException" />.
        /// </summary>
        /// <param name="message">A description of the error.</param>
        /// <param name="errors">The list of errors.</param>
        public ParseException(string message, [NotNull] IReadOnlyCollection<ErrorData> errors)
            : base(message, errors.Select(e => e.Exception).WhereNotNull())
        {
            // Errors is set only here and on deserialisation; the other constructors leave it
            // null. The inner exceptions are only the non-null Exception values. With an empty
            // list, the message from the list-only constructor is null.
            Errors = errors;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException" />.
        /// </summary>
        /// <param name="message">A description of the error.</param>
        /// <param name="inner">The inner exception.</param>
        public ParseException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParseException" />.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected ParseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key must match the one written in GetObjectData. A null array stored there comes
            // back as null.
            Errors = (ErrorData[])info.GetValue("FormulaErrors", typeof(ErrorData[]));
        }

        /// <summary>
        /// Gets the list of errors. May be <see langword="null" /> if an exception was deserialized.
        /// </summary>
        public IReadOnlyCollection<ErrorData> Errors { get; }

        /// <inheritdoc />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data goes first, so the message and inner exceptions are serialised with
            // it.
            base.GetObjectData(info, context);
            // Stored as an array, because the deserialisation constructor casts to ErrorData[]. A
            // null Errors is stored as null.
            info.AddValue("FormulaErrors", Errors?.ToArray(), typeof(ErrorData[]));
        }
    }
}
