using ZallaRen.AnalyticsProperties;
using System.Collections;

namespace ZallaRen.WpfClient.Utilities
{
    /// <summary>
    /// Simple class to handle sorting items for an item source considering one of them
    /// represents a new line in the display.
    /// <remarks>
    /// This class can be set up to sort based on an arbitrary comparer, and it will always
    /// put any new line row at the bottom.  Thanks to <see cref="IViewModelNewItem"/> it
    /// doesn't care what types are being sorted, as long as you know how to compare them,
    /// and there's a way to identify the new line row.
    /// </remarks>
    /// </summary>
    public sealed class NewLineLastComparer: IComparer
    {
        private static NewLineLastComparer DefaultInstance;

        #region IComparer Members

        int IComparer.Compare(object x, object y)
        {
            if (x == y)
            {
                return 0;
            }
            // A null item sorts ahead of everything, including the new-line row.
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            // Each non-null item must implement IViewModelNewItem, or these casts throw. A
            // new-line row sorts after any ordinary item.
            if(((IViewModelNewItem)x).IsNewItem)
            {
                return 1;
            }
            if (((IViewModelNewItem)y).IsNewItem)
            {
                return -1;
            }

            // ItemComparer must be set before two ordinary items are compared.
            return ItemComparer.Compare(x, y);
        }

        #endregion

        public IComparer ItemComparer { get; set; }

        /// <summary>
        /// Created on first use and shared, so setting ItemComparer on it affects every caller of
        /// Default.
        /// </summary>
        public static NewLineLastComparer Default
        {
            get
            {
                if (DefaultInstance == null)
                {
                    DefaultInstance = new NewLineLastComparer();
                }
                return DefaultInstance;
            }
        }
    }
}
