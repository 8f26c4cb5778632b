using System.Collections.Generic;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common.Collections;
using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.BarChart
{
	public abstract class GraphGroupWithMultipleSeries : Graph
	{
		public static readonly DependencyProperty GraphSourceProperty =
			DependencyProperty.Register("GraphSource", typeof (IReadOnlyCollection<GraphProperties>), typeof (GraphGroupWithMultipleSeries),
			                            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsArrange |
			                                                                FrameworkPropertyMetadataOptions.AffectsRender,
			                                                          HandleGroupSourcePropertyChanged));

		public IReadOnlyCollection<GraphProperties> GraphSource
		{
			get { return (IReadOnlyCollection<GraphProperties>) GetValue(GraphSourceProperty); }
			// Assigning null clears the local value instead of storing null, so the property falls
			// back to any lower-precedence value, such as a style, or to its null default.
			set { if (value == null) ClearValue(GraphSourceProperty); else SetValue(GraphSourceProperty, value); }
		}

		private static void HandleGroupSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((GraphGroupWithMultipleSeries) d).HandleGroupSourcePropertyChanged((IReadOnlyCollection<GraphProperties>) e.OldValue, (IReadOnlyCollection<GraphProperties>) e.NewValue);
		}

		protected virtual void HandleGroupSourcePropertyChanged(IReadOnlyCollection<GraphProperties> oldValue, IReadOnlyCollection<GraphProperties> newValue)
		{
			// The old collection is unsubscribed first so that this graph stops reacting to a
			// collection it no longer shows. Weak event managers keep the collection from holding
			// this graph alive.
			var notifyCollectionChanged = oldValue as System.Collections.Specialized.INotifyCollectionChanged;
			if (notifyCollectionChanged != null)
				System.Collections.Specialized.CollectionChangedEventManager.RemoveHandler(notifyCollectionChanged, HandleGroupSourceCollectionChanged);

			notifyCollectionChanged = newValue as System.Collections.Specialized.INotifyCollectionChanged;
			if (notifyCollectionChanged != null)
				System.Collections.Specialized.CollectionChangedEventManager.AddHandler(notifyCollectionChanged, HandleGroupSourceCollectionChanged);

			// Changes inside an item are reported only by an ObservableItemCollection, through its
			// ItemChanged event, which is subscribed by name.
			var observableCollection = oldValue as ObservableItemCollection<GraphProperties>;
			if (observableCollection != null)
				WeakEventManager<ObservableItemCollection<GraphProperties>, NotifyCollectionItemChangedEventArgs<GraphProperties>>
					.RemoveHandler(observableCollection, "ItemChanged", HandleNotifyCollectionItemChanged);

			observableCollection = newValue as ObservableItemCollection<GraphProperties>;
			if (observableCollection != null)
				WeakEventManager<ObservableItemCollection<GraphProperties>, NotifyCollectionItemChangedEventArgs<GraphProperties>>
					.AddHandler(observableCollection, "ItemChanged", HandleNotifyCollectionItemChanged);

			// This runs once for each replacement of the source, after the handlers for the new
			// collection are in place.
			OnGraphSourceChanged();
		}

		private void HandleGroupSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Adding or removing series changes both layout and drawing, so both are invalidated
			// before subclasses are told.
			InvalidateArrange();
			InvalidateVisual();

			OnGraphSourceChanged();
		}

		private void HandleNotifyCollectionItemChanged(object sender, NotifyCollectionItemChangedEventArgs<GraphProperties> e)
		{
			// The set of items is unchanged here, so only layout and drawing are refreshed and the
			// hook is not called.
			InvalidateArrange();
			InvalidateVisual();
		}

		protected virtual void OnGraphSourceChanged()
		{
		}
	}
}
