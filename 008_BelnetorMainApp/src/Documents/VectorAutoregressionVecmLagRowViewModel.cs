/*
 * Presents a VECM lag definition list as a bool indexer keyed by lag index, for binding a grid
 * row. It reads and writes the shared Lags collection and adds entries on the first write to an
 * index. Weak listeners on each lag's IsLagged and on the collection raise "Item[]", refreshing
 * every indexed binding. Detach drops those listeners.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    
    public sealed  class VectorAutoregressionVecmLagRowViewModel:ViewModelBase, System.Windows.IWeakEventListener {
        private readonly ObservableCollection<SimpleVecmLagDefinition> m_lags;
        public VectorAutoregressionVecmLagRowViewModel( SimpleVecmLagDefinitions lagDefinitions )
        {
            // Keeps the shared collection itself, so edits made here change the definitions.
            m_lags = lagDefinitions.Lags;
            foreach (var lag in m_lags)
            {
                PropertyChangedEventManager.AddListener(lag, this, nameof(SimpleVecmLagDefinition.IsLagged));
            }
            CollectionChangedEventManager.AddListener(m_lags, this);
        }

        public void Detach()
        {
            foreach (var lag in m_lags)
            {
                PropertyChangedEventManager.RemoveListener(lag, this, nameof(SimpleVecmLagDefinition.IsLagged));
            }
            CollectionChangedEventManager.RemoveListener(m_lags, this);
        }

        public bool this[int index]
        {
            get
            {
                // An index with no entry reads as lagged; the first match wins if an index appears
                // twice.
                var lag = m_lags.FirstOrDefault(a => a.Index == index);
                if (lag == null) return true;
                return lag.IsLagged;
            }
            set
            {
                var lag = m_lags.FirstOrDefault(a => a.Index == index);

                // Creates and subscribes the missing entry, because the constructor only
                // subscribed to entries present at the time.
                if (lag == null)
                {
                    lag = new SimpleVecmLagDefinition()
                    {
                        Index = index,
                        IsLagged = value
                    };
                    PropertyChangedEventManager.AddListener(lag, this, nameof(SimpleVecmLagDefinition.IsLagged));
                    m_lags.Add(lag);
                }

                lag.IsLagged = value;

                // Raised even when an existing value is unchanged, so bindings always re-read
                // after a set.
                OnPropertyChanged("Item[]");
            }
        }
        /// <summary>
        /// IsLagged changes and any collection change both refresh all indexes; other managers or
        /// args report the event as unhandled.
        /// </summary>
        bool System.Windows.IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                if (!(e is PropertyChangedEventArgs args))
                {
                    return false;
                }

                if (args.PropertyName == nameof(SimpleVecmLagDefinition.IsLagged))
                {
                    OnPropertyChanged("Item[]");
                }
                return true;
            }
            if (managerType == typeof(CollectionChangedEventManager))
            {
                OnPropertyChanged("Item[]");
                return true;
            }

            return false;
        }
    }
}
