/*
 * Owns the top-level block list of a document and turns property changes reported through
 * PropertyChangeListener into a DocumentChanged event, followed by a change notice for IsEmpty.
 * Outside a BeginChange/EndChange pair, each reported change raises the event at once. Inside a
 * pair, changes only set a flag, and EndChange raises the event once if any arrived.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Analyses.Binder
{
    public class DocumentProperties: PropertyChangedBase
    {
        private bool m_changing;
        private bool m_anyChanges;

        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

        public DocumentProperties()
        {
            PropertyChangeListener.Listen(this, propertyChanged: HandleChange);
        }

        /// <summary>
        /// Batches do not nest: a second BeginChange clears the flag, the first EndChange ends the
        /// batch, and until EndChange runs no DocumentChanged event is raised.
        /// </summary>
        public void BeginChange()
        {
            m_changing = true;
            m_anyChanges = false;
        }

        public void EndChange()
        {
            m_changing = false;

            if (m_anyChanges)
                OnDocumentChanged();
            m_anyChanges = false;
        }

        public bool IsEmpty => Channels.Count == 0;

        public event EventHandler<EventArgs>? DocumentChanged;

        protected virtual void OnDocumentChanged()
        {
            DocumentChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(IsEmpty));
        }

        private void HandleChange(IReadOnlyCollection<string> path, IReadOnlyCollection<object> itemsInPath, string? propertyName, object? source)
        {
            if (m_changing)
            {
                m_anyChanges = true;
            }
            else
            {
                OnDocumentChanged();
            }
        }

    }
}
