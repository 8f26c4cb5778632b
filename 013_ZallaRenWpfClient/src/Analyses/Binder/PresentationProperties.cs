using System;
using System.Diagnostics.CodeAnalysis;

using ZallaRen.Analytics.Document;
using ZallaRen.Collections;
using ZallaRen.FileStorage;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    ///<summary>
    /// PresentationProperties
    ///</summary>
    public class PresentationProperties : BinderItemPropertiesBase
    {

        ///<summary>
        /// Initializes a new instance of the <see cref="PresentationProperties" /> class.
        ///</summary>
        public PresentationProperties() : this(new TextProperties())
        {
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="PresentationProperties" /> class.
        ///</summary>
        public PresentationProperties(TextProperties chartText)
        {
            // The type is fixed here so visitors and generated scripts can tell a presentation
            // item from other binder items without a type check.
            ItemType = BinderItemType.Presentation;
            ChartText = chartText;
        }



        ///<summary>
        /// Accept an <paramref name="visitor" />
        ///</summary>
        public override void Accept(ItemPropertiesVisitor visitor)
        {
            // Double dispatch: the visitor picks its Presentation overload from the static type of
            // this.
            visitor.Visit(this);
        }

        /// <summary>
        /// Gets the actual document path mri.
        /// </summary>
        /// <value>The actual document path mri.</value>
        public Mri ActualDocumentPath
        {
            // DocumentPath2 wins when both are set; the plain string path is only a fallback,
            // wrapped in a new Mri on every read, so two reads never return the same instance.
            get
            {
                if (DocumentPath2 != null)
                {
                    return DocumentPath2;
                }

                if (DocumentPath != null)
                {
                    return new Mri(DocumentPath, false);
                }

                // Null only when neither path is set.
                return null;
            }
            set
            {
                // Both backing properties are written, so each raises its own change notification;
                // setting null clears both and the getter then returns null.
                DocumentPath = value?.ToUnescapedString();
                DocumentPath2 = value;
            }
        }


        #region Properties
        /// <summary>
        /// m_documentPath
        /// </summary>
        private string m_documentPath;
        /// <summary>
        /// DocumentPath
        /// </summary>
        [ManuscriptProperty("The document path")]
        public string DocumentPath
        {
            get { return m_documentPath; }
            // UpdateProperty raises the change notification under the name given here, so the
            // string must match the property name for bindings to see it.
            set { UpdateProperty(ref m_documentPath, value, "DocumentPath"); }
        }
        /// <summary>
        /// m_documentPath2
        /// </summary>
        private Mri m_documentPath2;
        /// <summary>
        /// DocumentPath2
        /// </summary>
        [ManuscriptProperty("The document path")]
        public Mri DocumentPath2
        {
            get { return m_documentPath2; }
            set { UpdateProperty(ref m_documentPath2, value, "DocumentPath2"); }
        }
        /// <summary>
        /// m_presentationId
        /// </summary>
        private Guid m_presentationId;
        /// <summary>
        /// PresentationId
        /// </summary>
        [ManuscriptProperty("The presentation id")]
        public Guid PresentationId
        {
            get { return m_presentationId; }
            set { UpdateProperty(ref m_presentationId, value, "PresentationId"); }
        }

        /// <summary>
        /// m_documentInstanceId
        /// </summary>
        private string m_documentInstanceId;
        /// <summary>
        /// DocumentInstanceId
        /// </summary>
        [ManuscriptProperty("The document instance id")]
        public string DocumentInstanceId
        {
            get { return m_documentInstanceId; }
            set { UpdateProperty(ref m_documentInstanceId, value, "DocumentInstanceId"); }
        }
        /// <summary>
        /// ChartText
        /// </summary>
        [ManuscriptNestedProperty]
        public TextProperties ChartText { get; }
        #endregion
    }
}
