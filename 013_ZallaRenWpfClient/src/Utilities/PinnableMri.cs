/*
 * Holds a fixed Mri and a pin flag, and raises PropertyChanged only when the flag actually
 * changes, so bound views update without redundant notifications.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// A recently used document and whether the user pinned it to the top of the list.
    /// </summary>
    public sealed class PinnableMri : INotifyPropertyChanged
    {
        private bool m_isPinned;

        public PinnableMri(Mri mri)
        {
            Mri = mri;
        }

        public Mri Mri { get; }

        public bool IsPinned
        {
            get => m_isPinned;
            set
            {
                // Assigning the current value again returns here, so no change event is raised.
                if (m_isPinned == value)
                    return;

                m_isPinned = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name, so the call from the IsPinned setter
        /// reports "IsPinned".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
