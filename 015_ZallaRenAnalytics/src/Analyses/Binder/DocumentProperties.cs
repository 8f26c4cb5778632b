namespace ZallaRen.Analytics.Analyses.Binder
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using ZallaRen.Analytics.Analyses.CommonProperties;
    using ZallaRen.Analytics.Document;
    using ZallaRen.Utilities;

    /// <summary>
    /// The document properties.
    /// </summary>
    /// <seealso cref="PropertyChangedBase" />
    public class DocumentProperties : PropertyChangedBase
    {
        /// <summary>
        /// A value indicating whether the properties are changing or not.
        /// </summary>
        private bool m_changing;

        /// <summary>
        /// A value indicating whether this instance has any changes.
        /// </summary>
        private bool m_anyChanges;

        /// <summary>
        /// Gets the channels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<BlockProperties> Channels { get; } = new ObservableCollection<BlockProperties>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentProperties"/> class.
        /// </summary>
        public DocumentProperties()
        {
            // Changes anywhere under this instance are routed to HandleChange.
            PropertyChangeListener.Listen(this, this.HandleChange);
        }

        /// <summary>
        /// Occurs when [document changed].
        /// </summary>
        public event EventHandler<EventArgs> DocumentChanged;

        /// <summary>
        /// Begins the change.
        /// </summary>
        public void BeginChange()
        {
            this.m_changing = true;
            // The flag is cleared on begin so only changes made after this call count toward the
            // batch.
            this.m_anyChanges = false;
        }

        /// <summary>
        /// Ends the change.
        /// </summary>
        public void EndChange()
        {
            this.m_changing = false;
            // A batch raises DocumentChanged once at the end, and not at all if nothing changed
            // during it.
            if (this.m_anyChanges)
            {
                this.OnDocumentChanged();
            }

            this.m_anyChanges = false;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return this.Channels.Count == 0; }
        }

        /// <summary>
        /// Raises the <see cref="E:DocumentChanged" /> event.
        /// </summary>
        protected virtual void OnDocumentChanged()
        {
            this.DocumentChanged?.Invoke(this, EventArgs.Empty);
            // IsEmpty depends on Channels, so it is announced on every document change rather than
            // tracked per collection change.
            this.OnPropertyChanged(nameof(this.IsEmpty));
        }

        /// <summary>
        /// Handles the change.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="itemsInPath">The items in path.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="source">The source.</param>
        private void HandleChange(IReadOnlyCollection<string> path, IReadOnlyCollection<object> itemsInPath, string propertyName, object source)
        {
            // While a batch is open, changes are only recorded and reported together by EndChange.
            if (this.m_changing)
            {
                this.m_anyChanges = true;
                return;
            }

            this.OnDocumentChanged();
        }
    }
}
