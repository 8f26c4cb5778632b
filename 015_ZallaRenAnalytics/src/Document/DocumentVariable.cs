using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Base class for all variables, which are document properties used to overwrite analysis properties (to resemble templates).
    /// </summary>
    public abstract class DocumentVariable : PropertyChangedBase, IDataErrorInfo
    {
        #region Fields
        /// <summary>
        /// The prefix used to identify variables from other values (such as direct values and templates).
        /// </summary>
        public const string VariablePrefix = @"Variable\";

        /// <summary>
        /// Name and Description start out empty rather than null, so the name check in the indexer
        /// never receives null from a fresh instance.
        /// </summary>
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        private string m_nameError = string.Empty;

        /// <summary>
        /// Accepts one or more word characters or spaces. An empty name fails, and so does a name
        /// with punctuation such as a hyphen.
        /// </summary>
        [StringSyntax(StringSyntaxAttribute.Regex)]
        private const string NamePattern = @"^[\w ]+$";

        #endregion

        #region Lifetime

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentVariable"/> class.
        /// </summary>
        protected DocumentVariable()
        {
        }
        #endregion

        /// <summary>
        /// Checks whether the variable is the same value as the specified object boxing a value.
        /// </summary>
        public abstract bool Matches(object o);

        /// <summary>
        /// Returns the variables value as an object of a specified type.
        /// </summary>
        public abstract object ValueFromField(Type type, string field);

        #region String Properties

        /// <summary>
        /// Gets the instance id of the variable.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the name of the variable. Should match [\w ]+.
        /// </summary>
        [ManuscriptProperty("Name")]
        public string Name
        {
            get { return m_name; }
            set { UpdateProperty(ref m_name, value, "Name"); }
        }

        /// <summary>
        /// Gets or sets the describing text of the variable.
        /// </summary>
        [ManuscriptProperty("Description")]
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value, "Description"); }
        }

        /// <summary>
        /// Gets the name of the variable type as written in the project2document XML schema.
        /// </summary>
        public abstract string TypeName
        {
            [return: NotNull]
            get;
        }

        /// <summary>
        /// Gets the type of the variable as defined in the <see cref="VariableType"/> enum.
        /// </summary>
        [ManuscriptProperty("Type")]
        public abstract VariableType InstanceType
        {
            [return: NotNull]
            get;
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// CultureInvariant keeps the match independent of the current culture. Note that \w still
        /// matches Unicode letters and underscores, not just ASCII.
        /// </summary>
        private static readonly Regex NameRegex = new Regex(NamePattern, RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        /// <returns>An error message indicating what is wrong with this object. The default is an empty string ("").</returns>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="propertyName">The name of the property whose error message to get.</param>
        /// <returns>The error message for the property. The default is an empty string ("").</returns>
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        public string this[string propertyName]
        {
            get
            {
                // The regex check takes priority: an external error passed to RefreshError is
                // reported only once the name is well formed.
                if (propertyName == "Name")
                {
                    if (!NameRegex.IsMatch(Name))
                        return "Name may only contain letters, digits and space";
                    return m_nameError;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Stores an error worked out elsewhere, for example a duplicate name, and raises a change
        /// on Name so that bound views query the indexer again.
        /// </summary>
        public void RefreshError(string nameError)
        {
            m_nameError = nameError;
            OnPropertyChanged("Name");
        }
        #endregion
    }
}
