namespace ZallaRen.Analytics.Analyses.Scalar
{
    using ZallaRen.Analytics.Document;
    using System.Collections.ObjectModel;
        
    /// <summary>
    ///     Represents a collection of scalar labels.
    /// </summary>
    public class ScalarLabels
    {
        /// <summary>
        ///     Initializes an instance of <see cref="ScalarLabels" />.
        /// </summary>
        public ScalarLabels()
        {
            // The property is get-only and set once here, so it is never null and callers change
            // labels by editing this collection rather than replacing it.
            this.Labels = new ObservableCollection<ScalarLabel>();
        }

        /// <summary>
        ///     Gets the collection of labels.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<ScalarLabel> Labels { get; }

        /// <summary>
        ///     Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">
        ///     The name of the property in which the change occurred.
        /// </param>
        protected virtual void OnPropertyChange(string propertyName)
        {
            // The null-conditional call does nothing when no listener is subscribed, and reads the
            // handler once before invoking it.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
