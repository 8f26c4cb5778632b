/*
 * Describes a presentation item in a binder. The constructor sets ItemType to Presentation, and
 * Accept routes visitors to their PresentationProperties overload. The document location is stored
 * twice, as the string DocumentPath and as the Mri DocumentPath2. ActualDocumentPath reconciles
 * the two: reading prefers the Mri, falls back to building one from the string, and otherwise
 * yields null, while writing sets both. The presentation id, document instance id and nested
 * ChartText complete the item.
 */
using ZallaRen.Common;
namespace ZallaRen.Analytics.Analyses.Binder
{
    using System;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Controls;
    using ZallaRen.FileStorage;

    /// <summary>
    /// The PresentationProperties class contains properties for presentation items.
    /// </summary>
    public class PresentationProperties : BinderItemPropertiesBase
    {
        /// <summary>
        /// Supplies a fresh TextProperties, so ChartText is never null for instances built this
        /// way.
        /// </summary>
        public PresentationProperties() 
            : this(new TextProperties())
        {
        }

        public PresentationProperties(TextProperties chartText)
        {
           ItemType = BinderItemType.Presentation;
           ChartText = chartText;
        }

        /// <summary>
        /// Double dispatch: the overload of Visit chosen at compile time is the one taking
        /// PresentationProperties.
        /// </summary>
        public override void Accept(ItemPropertiesVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Holds the <see cref="DocumentPath"/> property definition.
        /// </summary>
        private string m_documentPath;

        private Mri m_documentPath2;

        /// <summary>
        /// Holds the <see cref="PresentationId"/> property definition.
        /// </summary>
        private Guid m_presentationId;

        /// <summary>
        /// Holds the <see cref="DocumentInstanceId"/> property definition.
        /// </summary>
        private string m_documentInstanceId;

        public Mri ActualDocumentPath
        {
            get
            {
                // When both forms are set they are not compared, and the stored Mri is returned as
                // is.
                if (DocumentPath2 != null)
                {
                    return DocumentPath2;
                }
                if (DocumentPath != null)
                {
                    // Each read builds a new Mri from the string, so two reads in this branch
                    // return distinct objects.
                    return new Mri(DocumentPath, false);
                }
                return null;
            }
            set
            {
                // Assigning null clears both forms, because the ?. operator makes the string null
                // too.
                DocumentPath = value?.ToUnescapedString();
                DocumentPath2 = value;
            }
        }

        /// <summary>
        /// Both path properties share the description "The document path".
        /// </summary>
        [ManuscriptProperty("The document path")]
        public string DocumentPath
        {
            get
            {
                return m_documentPath;
            }
            set
            {
                UpdateProperty(ref m_documentPath, value);
            }
        }

        [ManuscriptProperty("The document path")]
        public Mri DocumentPath2
        {
            get
            {
                return m_documentPath2;
            }
            set
            {
                UpdateProperty(ref m_documentPath2, value);
            }
        }

        [ManuscriptProperty("The presentation id")]
        public Guid PresentationId
        {
            get
            {
                return m_presentationId;
            }
            set
            {
                UpdateProperty(ref m_presentationId, value);
            }
        }

        [ManuscriptProperty("The document instance id")]
        public string DocumentInstanceId
        {
            get
            {
                return m_documentInstanceId;
            }
            set
            {
                UpdateProperty(ref m_documentInstanceId, value);
            }
        }

        /// <summary>
        /// Get-only, assigned once in the constructor.
        /// </summary>
        [ManuscriptNestedProperty]
        public TextProperties ChartText { get; }

    }
}
