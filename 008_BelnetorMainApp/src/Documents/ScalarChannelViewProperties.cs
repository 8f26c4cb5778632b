/*
 * Holds a scalar channel's properties for the view, adding a description, an input-error flag, a
 * group number and a document reference that Initialize sets. ActualIsIncluded is the view-facing
 * inclusion switch. It writes IsIncluded and clears IsNew in one undo transaction on that
 * document, so Initialize must run before it is set. When IsIncluded changes, the property-changed
 * override also raises ActualIsIncluded, so bindings to either name see the change.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.WpfClient.ViewModels;

using Prism.Events;

namespace Belnetor.MainApp.Documents
{
    public sealed class ScalarChannelViewProperties : ScalarChannelProperties, IStandardChannelView
    {
        private IManuscriptDataViewModel m_document;
        private bool m_hasInputError;
        private int? m_groupNumber;
        private string m_description;

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value, "Description"); }
        }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value, "HasInputError"); }
        }

        public int? GroupNumber
        {
            get { return m_groupNumber; }
            set { UpdateProperty(ref m_groupNumber, value, "GroupNumber"); }
        }

        public bool ActualIsIncluded
        {
            get { return IsIncluded; }
            set
            {
                // Setting the current value does nothing, so no empty undo step is recorded.
                if (value != IsIncluded)
                {
                    // m_document comes from Initialize and is null until then.
                    using (ManuscriptViewModelUndoTransaction undoTransaction = new ManuscriptViewModelUndoTransaction(m_document, "Change of series inclusion"))
                    {
                        IsIncluded = value;
                        IsNew = false;

                        undoTransaction.Commit();
                    }
                }
            }
        }

        public void Initialize([DisallowNull] IManuscriptDataViewModel document)
        {
            m_document = document ?? throw new ArgumentNullException(nameof(document));
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == "IsIncluded")
            {
                OnPropertyChanged("ActualIsIncluded");
            }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base AnalysisChannelId, so access
        /// through IStandardChannelView reads and writes the same value.
        /// </summary>
        string IStandardChannelView.AnalysisChannelId { get => base.AnalysisChannelId; set => base.AnalysisChannelId = value; }
    }
}
