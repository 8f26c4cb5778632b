/*
 * Provides the shared base for WPF bar chart controls. A bound sequence of ColumnProperties is
 * turned into BarChartColumn objects through a factory that each subclass supplies, and those
 * columns are merged with the free-standing Elements into one aggregated child list. Once the
 * template is applied, that list is mirrored into the templated panel's Children. Columns are
 * rebuilt by m_columnAdapter whenever ColumnsSource changes, and every change to Columns
 * recomputes which column is last. Several layout values (display range, separator thickness,
 * available width, legend text height) are registered as inheritable, so elements below the chart
 * in the tree can read them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Utilities;
using ZallaRen.WpfClient.Collections;

#endregion

namespace ZallaRen.WpfClient.Controls.BarChart
{
	/// <summary>
	/// The template is expected to contain a BarChartPanel named PART_Panel; OnApplyTemplate looks
	/// it up by this name.
	/// </summary>
	[TemplatePart( Name = PanelName, Type = typeof ( BarChartPanel ) )]
	public abstract class BarChartBase : ChartElementSelector
	{
		public static readonly DependencyProperty ColumnsSourceProperty;

		public static readonly DependencyProperty DisplayRangeStartProperty;

		public static readonly DependencyProperty DisplayRangeEndProperty;

		public static readonly DependencyProperty RowStyleSelectorProperty;

		public static readonly DependencyProperty HeaderSeparatorThicknessProperty;

		public static readonly DependencyProperty FooterSeparatorThicknessProperty;

		public static readonly DependencyProperty ChartContentProperty;

		public static readonly DependencyProperty ColumnAreaMarginProperty;

		private static readonly DependencyPropertyKey HasBorderToTheLeftPropertyKey;

		public static readonly DependencyProperty HasBorderToTheLeftProperty;

		private static readonly DependencyPropertyKey HasBorderToTheRightPropertyKey;

		public static readonly DependencyProperty HasBorderToTheRightProperty;

		public static readonly DependencyProperty IsReversedProperty;

		public static readonly DependencyProperty AvailableWidthProperty;

		public static readonly DependencyProperty WidthModeProperty;

		/// <summary>
		/// Feeds each item of ColumnsSource through CreateColumn and writes the resulting columns
		/// into Columns.
		/// </summary>
		private readonly ObservableCollectionListAdapter<object> m_columnAdapter;

		public static readonly DependencyProperty LegendTextHeightProperty;

		private const string PanelName = "PART_Panel";

		private const string ChartContentName = "PART_ChartContent";

		static BarChartBase()
		{
			ColumnsSourceProperty = DependencyProperty.Register( "ColumnsSource", typeof ( IEnumerable<ColumnProperties> ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( null, ColumnsSourcePropertyChanged ) );

			// The start defaults to int.MaxValue and the end to int.MinValue, so until both are
			// set the start lies above the end; the Inherits option lets descendants read the
			// values without their own binding.
			DisplayRangeStartProperty = DependencyProperty.RegisterAttached( "DisplayRangeStart", typeof ( int ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( int.MaxValue, FrameworkPropertyMetadataOptions.Inherits ) );

			DisplayRangeEndProperty = DependencyProperty.RegisterAttached( "DisplayRangeEnd", typeof ( int ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( int.MinValue, FrameworkPropertyMetadataOptions.Inherits ) );

			RowStyleSelectorProperty = DependencyProperty.Register( "RowStyleSelector", typeof ( IRowStyleSelector ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( null ) );

			HeaderSeparatorThicknessProperty = DependencyProperty.RegisterAttached( "HeaderSeparatorThickness", typeof ( double ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( 1.0, FrameworkPropertyMetadataOptions.Inherits ) );

			FooterSeparatorThicknessProperty = DependencyProperty.RegisterAttached( "FooterSeparatorThickness", typeof ( double ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( 1.0, FrameworkPropertyMetadataOptions.Inherits ) );

			ChartContentProperty = DependencyProperty.Register( "ChartContent", typeof ( FrameworkElement ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( null ) );

			ColumnAreaMarginProperty = DependencyProperty.Register( "ColumnAreaMargin", typeof ( Thickness ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( new Thickness( 0 ) ) );


			// Read-only for outside callers and true by default; only subclasses can change it,
			// through the protected setter that uses this key.
			HasBorderToTheLeftPropertyKey = DependencyProperty.RegisterReadOnly( "HasBorderToTheLeft", typeof ( bool ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( BooleanBoxes.TrueBox ) );

			HasBorderToTheLeftProperty = BarChartBase.HasBorderToTheLeftPropertyKey.DependencyProperty;


			HasBorderToTheRightPropertyKey = DependencyProperty.RegisterReadOnly( "HasBorderToTheRight", typeof ( bool ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( BooleanBoxes.TrueBox ) );

			HasBorderToTheRightProperty = BarChartBase.HasBorderToTheRightPropertyKey.DependencyProperty;


			IsReversedProperty = DependencyProperty.Register( "IsReversed", typeof ( bool ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( BooleanBoxes.FalseBox ) );

			// Defaults to 100 and inherits down the tree even though it is registered as a normal
			// property.
			AvailableWidthProperty = DependencyProperty.Register( "AvailableWidth", typeof ( double ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( 100.0, FrameworkPropertyMetadataOptions.Inherits ) );

			WidthModeProperty = DependencyProperty.Register( "WidthMode", typeof ( WidthMode ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( default ( WidthMode ) ) );


			LegendTextHeightProperty = DependencyProperty.RegisterAttached( "LegendTextHeight", typeof ( double ), typeof ( BarChartBase ), new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.Inherits ) );

			// The key is typeof(BarChartBase), not the derived type, so every subclass picks up
			// the same default style unless it overrides this again.
			DefaultStyleKeyProperty.OverrideMetadata( typeof ( BarChartBase ), new FrameworkPropertyMetadata( typeof ( BarChartBase ) ) );
		}

		/// <summary>
		/// Columns must exist before the adapter targets it. The aggregate lists Elements before
		/// Columns. m_childrenAdapter gets its source here, but it has no target until a template
		/// supplies the panel.
		/// </summary>
		protected BarChartBase()
		{
			Columns = new ObservableCollection<BarChartColumn>();
			// CreateColumn is passed as a delegate, so the abstract method is not called during
			// construction; it runs only when the adapter receives a source.
			m_columnAdapter = new ObservableCollectionListAdapter<object>( CreateColumn ) { Target = Columns };

			m_children.ChildCollections.Add( Elements );
			m_children.ChildCollections.Add( Columns );

			m_childrenAdapter.Source = m_children;

			// Keeps the IsLastColumn flags correct after every add, remove, move or reset.
			Columns.CollectionChanged += HandleColumnsChanged;
		}

		public ObservableCollection<FrameworkElement> Elements { get; } = new ObservableCollection<FrameworkElement>();

		private readonly AggregatedObservableCollection<FrameworkElement> m_children = new AggregatedObservableCollection<FrameworkElement>();

		public IEnumerable<ColumnProperties> ColumnsSource
		{
			get => (IEnumerable<ColumnProperties>)GetValue( ColumnsSourceProperty );

			set
			{
				// A null value clears the local value instead of storing null, so a style or the
				// default value applies again; if the effective value changes, the callback passes
				// it on to the adapter.
				if( value == null )
				{
					ClearValue( ColumnsSourceProperty );
					return;
				}
				SetValue( ColumnsSourceProperty, value );
			}
		}

		/// <summary>
		/// Handing the new sequence to the adapter is what rebuilds Columns from ColumnsSource.
		/// </summary>
		private static void ColumnsSourcePropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			( (BarChartBase) d ).m_columnAdapter.Source = (IEnumerable<ColumnProperties>)e.NewValue;
		}

		private readonly ObservableCollectionListAdapter<FrameworkElement> m_childrenAdapter = new ObservableCollectionListAdapter<FrameworkElement>();

		/// <summary>
		/// Each subclass builds its own column type here; the item is one element taken from
		/// ColumnsSource.
		/// </summary>
		protected abstract BarChartColumn CreateColumn( object item );

		public int DisplayRangeStart
		{
			get => (int)GetValue( DisplayRangeStartProperty );
			set => SetValue( DisplayRangeStartProperty, value );
		}

		public int DisplayRangeEnd
		{
			get => (int)GetValue( DisplayRangeEndProperty );
			set => SetValue( DisplayRangeEndProperty, value );
		}

		public IRowStyleSelector RowStyleSelector
		{
			get => (IRowStyleSelector)GetValue( RowStyleSelectorProperty );
			set => SetValue( RowStyleSelectorProperty, value );
		}

		public double HeaderSeparatorThickness
		{
			get => (double)GetValue( HeaderSeparatorThicknessProperty );
			set => SetValue( HeaderSeparatorThicknessProperty, value );
		}

		/// <summary>
		/// Static accessor so descendants can read the inherited thickness from any element in the
		/// chart's subtree.
		/// </summary>
		public static double GetHeaderSeparatorThickness( DependencyObject dependencyObject )
		{
			return (double)dependencyObject.GetValue( HeaderSeparatorThicknessProperty );
		}

		public double FooterSeparatorThickness
		{
			get => (double)GetValue( FooterSeparatorThicknessProperty );
			set => SetValue( FooterSeparatorThicknessProperty, value );
		}

		public static double GetFooterSeparatorThickness( DependencyObject dependencyObject )
		{
			return (double)dependencyObject.GetValue( FooterSeparatorThicknessProperty );
		}

		public FrameworkElement ChartContent
		{
			get => (FrameworkElement)GetValue( ChartContentProperty );
			set => SetValue( ChartContentProperty, value );
		}

		public Thickness ColumnAreaMargin
		{
			get => (Thickness)GetValue( ColumnAreaMarginProperty );
			set => SetValue( ColumnAreaMarginProperty, value );
		}

		public bool HasBorderToTheLeft
		{
			get => (bool)GetValue( HasBorderToTheLeftProperty );
			protected set => SetValue( HasBorderToTheLeftPropertyKey, value.Box() );
		}

		public bool HasBorderToTheRight
		{
			get => (bool)GetValue( HasBorderToTheRightProperty );
			protected set => SetValue( HasBorderToTheRightPropertyKey, value.Box() );
		}

		public bool IsReversed
		{
			get => (bool)GetValue( IsReversedProperty );
			set => SetValue( IsReversedProperty, value );
		}

		public double AvailableWidth
		{
			get => (double)GetValue( AvailableWidthProperty );
			set => SetValue( AvailableWidthProperty, value );
		}

		public WidthMode WidthMode
		{
			get => (WidthMode)GetValue( WidthModeProperty );
			set => SetValue( WidthModeProperty, value );
		}

		/// <summary>
		/// Attached and inheritable, so any element can set a legend text height and have its
		/// descendants read it.
		/// </summary>
		public static void SetLegendTextHeight( UIElement element, double value )
		{
			element.SetValue( LegendTextHeightProperty, value );
		}

		public static double GetLegendTextHeight( UIElement element )
		{
			return (double)element.GetValue( LegendTextHeightProperty );
		}

		/// <summary>
		/// Walks all columns on every change and marks only the one at the final index. Example:
		/// with three columns lastIndex is 2, so only the third gets true; after the third is
		/// removed, the second becomes last. An empty collection gives lastIndex -1 and the loop
		/// does nothing.
		/// </summary>
		private void HandleColumnsChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			var i = 0;
			var lastIndex = Columns.Count - 1;

			foreach( var newBarChartColumn in Columns )
			{
				newBarChartColumn.IsLastColumn = i == lastIndex;
				i++;
			}
		}

		protected BarChartPanel BarChartPanel { get; set; }

		/// <summary>
		/// Detaches the adapter first so it stops writing into the old panel. It then clears that
		/// panel so its children can be re-parented, since a WPF element can have only one visual
		/// parent. Finally it attaches the adapter to the new panel. ChartContent is overwritten
		/// with the template part, or with null if the part is missing.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			m_childrenAdapter.Target = null;

			BarChartPanel?.Children.Clear();

			BarChartPanel = GetTemplateChild( PanelName ) as BarChartPanel;

			ChartContent = GetTemplateChild( ChartContentName ) as FrameworkElement;

			if( BarChartPanel != null )
			{
				m_childrenAdapter.Target = BarChartPanel.Children;
			}
		}

		/// <summary>
		/// Filled only through m_columnAdapter from ColumnsSource; this is also the collection that
		/// HandleColumnsChanged watches.
		/// </summary>
		public ObservableCollection<BarChartColumn> Columns { get; }
	}
}
