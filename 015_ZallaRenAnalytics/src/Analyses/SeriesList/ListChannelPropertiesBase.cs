/*
 * Holds the settings shared by both kinds of list channel: a user expression with a default
 * fallback, display and error texts, a discontinued flag, the resolved identifier and its macro
 * arguments. Derived classes supply KeyError, which ErrorMessage combines with ExpressionError
 * into one text, with expression errors taking precedence.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.Communication.Entity;
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public abstract class ListChannelPropertiesBase : ChannelPropertiesBase
    {
        private string m_expression;
        private string m_seriesDescription;
        private string m_expressionError;
        private bool m_isDiscontinued;
        private string m_defaultExpression;
        private ItemIdentifier m_actualIdentifier;

        [ManuscriptProperty("Expression", Default = null)]
        public string Expression
        {
            get
            {
                return m_expression;
            }
            set
            {
                UpdateProperty(ref m_expression, value);
            }
        }

        [PresentationProperty]
        public string Description
        {
            get
            {
                return m_seriesDescription;
            }
            set
            {
                UpdateProperty(ref m_seriesDescription, value);
            }
        }

        [PresentationProperty]
        public string ExpressionError
        {
            get
            {
                return m_expressionError;
            }
            set
            {
                UpdateProperty(ref m_expressionError, value);
            }
        }

        [PresentationProperty]
        public bool IsDiscontinued
        {
            get
            {
                return m_isDiscontinued;
            }
            set
            {
                UpdateProperty(ref m_isDiscontinued, value);
            }
        }

        [PresentationProperty]
        public string DefaultExpression
        {
            get
            {
                return m_defaultExpression;
            }
            set
            {
                UpdateProperty(ref m_defaultExpression, value);
            }
        }

        public string ActualExpression
        {
            get
            {
                // A null Expression falls back to the default, but an empty string is not null and
                // is returned as it is.
                return Expression ?? DefaultExpression;
            }
        }

        [PresentationProperty]
        public ItemIdentifier ActualIdentifier
        {
            get
            {
                return m_actualIdentifier;
            }
            set
            {
                UpdateProperty(ref m_actualIdentifier, value);
            }
        }

        public string ErrorMessage
        {
            get
            {
                // Example: ExpressionError null and KeyError "Unknown key" gives "Unknown key",
                // and once ExpressionError is set it hides the key error. For a child channel,
                // KeyError is the parent's.
                return ExpressionError ?? KeyError;
            }
        }

        /// <summary>
        /// A read-only reference to a list that callers fill in place; adding items to a List
        /// raises no change notification.
        /// </summary>
        public List<ItemIdentifier> MacroArguments { get; } = new List<ItemIdentifier>();

        /// <summary>
        /// ListChannelProperties stores this value itself, while ChildListChannelProperties reads
        /// it from its parent and rejects writes.
        /// </summary>
        public abstract string KeyError { get; set; }
    }
}
