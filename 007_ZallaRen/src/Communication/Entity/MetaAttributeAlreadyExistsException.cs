using System;

namespace ZallaRen.Communication.Entity
{
    /// <summary>
    /// A meta attribute occurs more than once where it may be given once, such as in the
    /// <c>meta</c> element that <see cref="IMetaAttributeSerializer"/> reads.
    /// </summary>
    public sealed class MetaAttributeAlreadyExistsException : Exception
    {
        public MetaAttributeAlreadyExistsException(string attributeName)
            : base("The meta attribute " + attributeName + " occurs more than once.")
        {
            AttributeName = attributeName;
        }

        public string AttributeName { get; }
    }
}
