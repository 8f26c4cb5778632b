/*
 * Clearing removes items one at a time, so observers get one Remove notification per item instead
 * of a single Reset.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZallaRen.WpfClient.Controls.Chart
{
    public class NoResetObservableCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            // The items are copied to a list first, because removing from this collection while
            // enumerating it directly would throw.
            foreach (var item in new List<T> (this))
                Remove(item);
        }

    }
}
