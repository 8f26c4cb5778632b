/*
 * Presents one channel's simple exogenous lags as a bool indexer keyed by lag index, for binding
 * one grid row. The row shares the channel's lag collection and filters it to entries whose
 * CrossChannelId matches the channel. Weak listeners on each lag's IsLagged and on the collection
 * raise "Item[]" so every indexed binding refreshes. Detach removes those listeners.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;

namespace Belnetor.MainApp.Documents
{
    public sealed class VectorAutoregressionSimpleLagChannelViewProperties:PropertyChangedBase,IWeakEventListener
    {
        private readonly VectorAutoregressionChannelViewProperties  m_channel;
        private readonly ObservableCollection<VectorAutoregressionLagDefinition> m_lags;

        public VectorAutoregressionSimpleLagChannelViewProperties( [System.Diagnostics.CodeAnalysis.DisallowNullAttribute]VectorAutoregressionChannelViewProperties channel ) {
            m_channel = channel ?? throw new ArgumentNullException(nameof(channel));
            // Holds the channel's own collection, so edits made through the indexer land in the
            // model.
            m_lags = m_channel.Series.SimpleExogenousLags.Lags;
            foreach( var lag in m_lags ) {
                PropertyChangedEventManager.AddListener( lag, this, nameof( VectorAutoregressionLagDefinition.IsLagged ) );
            }
            CollectionChangedEventManager.AddListener(m_lags,this);
        }

        public bool IsChannelMatch(VectorAutoregressionChannelViewProperties channel)
        {
            return ReferenceEquals( m_channel, channel );
        }
        public void Detach()
        {
            foreach (var lag in m_lags)
            {
                PropertyChangedEventManager.RemoveListener(lag, this, nameof(VectorAutoregressionLagDefinition.IsLagged));
            }
            CollectionChangedEventManager.RemoveListener(m_lags, this);
        }

        public bool this[int index]
        {
            get
            {
                // Only lags whose CrossChannelId equals this channel's AnalysisChannelId count; an
                // index with no entry reads as lagged.
                var lag = m_lags.FirstOrDefault(a => a.Index == index && a.CrossChannelId==m_channel.AnalysisChannelId );
                if (lag == null) return true;
                return lag.IsLagged;
            }
            set
            {
                var lag = m_lags.FirstOrDefault(a => a.Index == index && a.CrossChannelId == m_channel.AnalysisChannelId);

                // The first write to an index creates its entry, so a row starts sparse and grows
                // only for indexes that are set.
                if (lag == null)
                {
                    lag = new VectorAutoregressionLagDefinition()
                    {
                        Index = index,
                        IsLagged= value,
                        CrossChannelId = m_channel.AnalysisChannelId
                    };
                    // The constructor subscribed only to lags present at the time, so each new
                    // entry is subscribed here before it is added.
                    PropertyChangedEventManager.AddListener(lag, this, nameof(VectorAutoregressionLagDefinition.IsLagged));
                    m_lags.Add(lag);
                }

                lag.IsLagged = value;
                // "Item[]" is the name WPF uses to refresh every indexer binding at once.
                OnPropertyChanged("Item[]");
            }
        }
        public bool CanSetLag => true;
        public string Description => m_channel.Description;

        bool IWeakEventListener.ReceiveWeakEvent( Type managerType, object sender, EventArgs e )
        {
            if(managerType == typeof(PropertyChangedEventManager)) {
                // Unexpected event args report the event as unhandled.
                if(e is not PropertyChangedEventArgs args) {
                    return false;
                }

                if(args.PropertyName == nameof( VectorAutoregressionLagDefinition.IsLagged )) {
                    OnPropertyChanged( "Item[]" );
                }
                return true;
            }
            if(managerType == typeof(CollectionChangedEventManager)) {
                // Any add, remove or reset can change what an index reads, so all indexes refresh.
                OnPropertyChanged( "Item[]" );
                return true;
            }

            return false;
        }
    }
}
