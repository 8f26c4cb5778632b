/*
 * Holds the settings of one chart column, which combine scalar options, nested property objects
 * (header, footer, cell font, axis, cells, separator, unused series) and an ordered collection of
 * graph-group channels. Every settable value goes through UpdateProperty in its setter, so loading
 * and copying behave like ordinary assignments. The static constructor registers a routine that
 * applies variables to a stored record: the base-class part first, then each channel, then each
 * nested record present, and each result is written back into the store. ApplyTo copies this
 * object's values onto another column, property by property, subject to an optional name filter.
 * LoadRecordFromStoreGenerated does the reverse from a store, falling back to defaults,
 * reconciling the channel list by id and sorting it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;

using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
	/// <summary>
	/// Header, Footer, CellFont and Separator are get-only and fixed at construction, so copying
	/// and loading can only update them in place. UnusedSeries, Axis and Cells have setters, start
	/// out null, and are created through the record factory when a copy or load finds them missing.
	/// </summary>
	public class ColumnProperties : OrderedChannelPropertiesBase, IColumnConfigurationTarget
	{
		/// <summary>
		/// Creates fresh nested objects for the four fixed members; the header instance receives
		/// true and the footer instance false, so the two are built differently even though they
		/// share a type.
		/// </summary>
		public ColumnProperties() :
			this(new Analyses.Common.FontProperties(), new ColumnSeparatorProperties(), new ColumnHeaderProperties(true), new ColumnHeaderProperties(false))
		{ }

		/// <summary>
		/// The collection itself is never replaced after initialization;
		/// LoadRecordFromStoreGenerated adds, removes and sorts items in place, so anything holding
		/// a reference to this collection sees those changes.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<GraphGroupProperties> Channels { get; protected init; } = new ObservableCollection<GraphGroupProperties>();

		/// <summary>
		/// Lets derived types pass in their own nested instances. Because the matching properties
		/// have no setters, whatever is passed here stays in place for the object's whole lifetime;
		/// passing null makes ApplyTo throw when that member is copied to or from.
		/// </summary>
		protected ColumnProperties(FontProperties cellFont, ColumnSeparatorProperties separator, ColumnHeaderProperties header, ColumnHeaderProperties footer)
		{
			CellFont = cellFont;
			Separator = separator;
			Header = header;
			Footer = footer;
		}

		/// <summary>
		/// ColumnInformation is derived from this value, so changing ColumnType changes what
		/// ColumnInformation returns on its next read.
		/// </summary>
		[ManuscriptProperty("Graph group type")]
		public ColumnType ColumnType
		{
			get { return m_columnType; }
			set { UpdateProperty(ref m_columnType, value); }
		}
		ColumnType m_columnType = default(ColumnType);

		/// <summary>
		/// Computed on each read from ColumnType and not stored, so it cannot fall out of step with
		/// ColumnType; it is left out of JSON because it can always be rebuilt.
		/// </summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public ColumnInformation ColumnInformation
		{
			get { return ColumnInformation.ColumnInformationFromType(ColumnType); }
		}

		[ManuscriptProperty("Add new series automatically", Default = false)]
		public bool AddNewSeriesAutomatically
		{
			get => m_addNewSeriesAutomatically;
			set => UpdateProperty(ref m_addNewSeriesAutomatically, value);
		}
		bool m_addNewSeriesAutomatically;

		/// <summary>
		/// The backing field starts null and the getter hands it back as non-nullable, so a read
		/// before any load, copy or assignment yields null.
		/// </summary>
		[ManuscriptNestedProperty]
		public UnusedSeriesNestedProperties UnusedSeries
		{
			get => m_unusedSeries!;
			set => UpdateProperty(ref m_unusedSeries, value);
		}
		UnusedSeriesNestedProperties? m_unusedSeries;

		[ManuscriptNestedProperty]
		[ActualProperty]
		public ColumnHeaderProperties Header { get; }

		[ManuscriptNestedProperty]
		[ActualProperty]
		public ColumnHeaderProperties Footer { get; }

		[ManuscriptNestedProperty]
		[ActualProperty]
		public FontProperties CellFont { get; }

		/// <summary>
		/// The margin values below are stored and loaded whether or not this flag is set; the flag
		/// and the two margins are independent properties.
		/// </summary>
		[ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
		public bool UseCustomMargin
		{
			get { return m_useCustomMargin; }
			set { UpdateProperty(ref m_useCustomMargin, value); }
		}
		bool m_useCustomMargin;

		[ManuscriptProperty("Margin left", Default = 0.0)]
		public double MarginLeft
		{
			get { return m_marginLeft; }
			// The setter compares old and new values with DoubleExtension.IsEqualValue rather than
			// plain equality before updating.
			set { UpdateProperty(ref m_marginLeft, value, DoubleExtension.IsEqualValue); }
		}
		double m_marginLeft;

		[ManuscriptProperty("Margin right", Default = 0.0)]
		public double MarginRight
		{
			get { return m_marginRight; }
			set { UpdateProperty(ref m_marginRight, value, DoubleExtension.IsEqualValue); }
		}
		double m_marginRight;

		/// <summary>
		/// Unlike Header and Footer, this member can be replaced; loading and ApplyTo assign a
		/// factory-made instance when it is still null.
		/// </summary>
		[ManuscriptNestedProperty]
		[ActualProperty]
		public AxisProperties Axis
		{
			get => m_axis;
			set => UpdateProperty(ref m_axis, value);
		}
		/// <summary>
		/// Starts null despite the non-nullable type; the first load or copy is what normally fills
		/// it.
		/// </summary>
		AxisProperties m_axis = null!;

		/// <summary>
		/// The literal template here must match the field initializer and both fallbacks in
		/// LoadRecordFromStoreGenerated; changing only one of them makes a fresh object and a
		/// loaded object start with different text.
		/// </summary>
		[ManuscriptProperty("Default cell text", Default = "{s .Label}")]
		public string DefaultCellText
		{
			get { return m_defaultCellText; }
			set { UpdateProperty(ref m_defaultCellText, value); }
		}
		string m_defaultCellText = "{s .Label}";

		[ManuscriptProperty("Use custom cell text", Default = false, IsPinning = true)]
		public bool UseCustomCellText
		{
			get { return m_useCustomCellText; }
			set
			{
				UpdateProperty(ref m_useCustomCellText, value);
			}
		}
		bool m_useCustomCellText;

		[ManuscriptProperty("Use custom cell text alignment", Default = false, IsPinning = true)]
		public bool UseCustomCellTextAlignment
		{
			get { return m_useCustomCellTextAlignment; }
			set
			{
				UpdateProperty(ref m_useCustomCellTextAlignment, value);
			}
		}
		bool m_useCustomCellTextAlignment;

		/// <summary>
		/// Left is the default in three places: this attribute, the field initializer and the
		/// loader fallbacks; keep them equal when changing it.
		/// </summary>
		[ManuscriptProperty("Default cell text alignment", Default = System.Windows.TextAlignment.Left)]
		public System.Windows.TextAlignment DefaultCellTextAlignment
		{
			get { return m_defaultCellTextAlignment; }
			set { UpdateProperty(ref m_defaultCellTextAlignment, value); }
		}
		System.Windows.TextAlignment m_defaultCellTextAlignment = System.Windows.TextAlignment.Left;

		[ManuscriptProperty("Use custom symbol horizontal alignment", Default = false, IsPinning = true)]
		public bool UseCustomSymbolHorizontalAlignment
		{
			get { return m_useCustomSymbolHorizontalAlignment; }
			set
			{
				UpdateProperty(ref m_useCustomSymbolHorizontalAlignment, value);
			}
		}
		bool m_useCustomSymbolHorizontalAlignment;

		/// <summary>
		/// Same three-place default as the cell text alignment: attribute, field initializer and
		/// loader fallbacks all use Left.
		/// </summary>
		[ManuscriptProperty("symbol horizontal alignment", Default = System.Windows.HorizontalAlignment.Left)]
		public System.Windows.HorizontalAlignment SymbolHorizontalAlignment
		{
			get { return m_symbolHorizontalAlignment; }
			set { UpdateProperty(ref m_symbolHorizontalAlignment, value); }
		}
		System.Windows.HorizontalAlignment m_symbolHorizontalAlignment = System.Windows.HorizontalAlignment.Left;

		/// <summary>
		/// Like Axis, starts null and is filled by loading or copying, which create an instance
		/// through the record factory when none exists.
		/// </summary>
		[ManuscriptNestedProperty]
		public CellsProperties Cells
		{
			get { return m_cells!; }
			set { UpdateProperty(ref m_cells, value); }
		}
		CellsProperties? m_cells;

		[ManuscriptProperty("Use custom width", Default = false)]
		public bool UseCustomWidth
		{
			get { return m_useCustomWidth; }
			set { UpdateProperty(ref m_useCustomWidth, value); }
		}
		bool m_useCustomWidth;

		/// <summary>
		/// The value 100.0 appears in the attribute, the field initializer and twice in the loader;
		/// they must agree so an absent stored value loads the same as a new object.
		/// </summary>
		[ManuscriptProperty("Column width", Default = 100.0)]
		public double Width
		{
			get { return m_width; }
			set { UpdateProperty(ref m_width, value, DoubleExtension.IsEqualValue); }
		}
		double m_width = 100.0;

		[ManuscriptProperty("Use proportion", Default = false)]
		public bool UseProportion
		{
			get { return m_useProportion; }
			set { UpdateProperty(ref m_useProportion, value); }
		}
		bool m_useProportion;

		/// <summary>
		/// Only finite, strictly positive values are accepted; anything else is dropped without
		/// error and the old value stays. For example, starting from 1.0, setting 0, -2 or NaN
		/// leaves 1.0, while setting 2.5 stores 2.5. Because loading and ApplyTo both assign
		/// through this setter, the same rule filters stored and copied values.
		/// </summary>
		[ManuscriptProperty("Column proportion", Default = 1.0)]
		public double Proportion
		{
			get { return m_proportion; }
			set { if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value)) { return; } UpdateProperty(ref m_proportion, value, DoubleExtension.IsEqualValue); }
		}
		double m_proportion = 1.0;

		/// <summary>
		/// Get-only like Header, so it is always updated in place and never replaced.
		/// </summary>
		[ManuscriptNestedProperty]
		public ColumnSeparatorProperties Separator { get; }

		/// <summary>
		/// Marked as a presentation property and excluded from JSON; ApplyTo copies the reference
		/// itself, so source and target end up sharing the same context object.
		/// </summary>
		[PresentationProperty]
		[System.Text.Json.Serialization.JsonIgnore]
		public IExpressionContextData? ExpressionContext
		{
			get => m_expressionContext;
			set => UpdateProperty(ref m_expressionContext, value);
		}
		IExpressionContextData? m_expressionContext;

		/// <summary>
		/// Runs once, when the type is first used, and registers how variables are applied to a
		/// ColumnProperties record. The order is fixed: base-class properties, then every channel,
		/// then each nested record in turn. Each nested record is processed only if the store
		/// actually holds it; missing ones are skipped silently.
		/// </summary>
		static ColumnProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<ColumnProperties>((store, variables, converter) =>
			{
				// Applies variables to the properties declared by OrderedChannelPropertiesBase
				// first, so the column-specific and nested steps below run on top of them.
				ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), store, variables, converter);

				// Each channel is updated and then written back with StoreChannelProperties;
				// without the write-back the store would keep the channel's values as they were
				// before the variables were applied.
				foreach (var channel in store.Channels)
				{
					channel.ApplyVariables(typeof(GraphGroupProperties), variables, converter);
					store.StoreChannelProperties(channel);
				}

				// The nested record is taken out of the store, changed, and its own property store
				// is written back under the same key; the key strings here must match the property
				// names used when saving and loading.
				if (store.TryGetNestedProperty("UnusedSeries", out ManuscriptPropertiesBase nestedUnusedSeriesNestedProperties))
				{
					nestedUnusedSeriesNestedProperties.ApplyVariables(typeof(UnusedSeriesNestedProperties), variables, converter);
					store.StoreProperty("UnusedSeries", nestedUnusedSeriesNestedProperties.ManuscriptPropertyStore);
				}
				if (store.TryGetNestedProperty("Header", out ManuscriptPropertiesBase nestedHeaderColumnHeaderProperties))
				{
					nestedHeaderColumnHeaderProperties.ApplyVariables(typeof(ColumnHeaderProperties), variables, converter);
					store.StoreProperty("Header", nestedHeaderColumnHeaderProperties.ManuscriptPropertyStore);
				}
				if (store.TryGetNestedProperty("Footer", out ManuscriptPropertiesBase nestedFooterColumnHeaderProperties))
				{
					nestedFooterColumnHeaderProperties.ApplyVariables(typeof(ColumnHeaderProperties), variables, converter);
					store.StoreProperty("Footer", nestedFooterColumnHeaderProperties.ManuscriptPropertyStore);
				}
				if (store.TryGetNestedProperty("CellFont", out ManuscriptPropertiesBase nestedCellFontFontProperties))
				{
					nestedCellFontFontProperties.ApplyVariables(typeof(Analyses.Common.FontProperties), variables, converter);
					store.StoreProperty("CellFont", nestedCellFontFontProperties.ManuscriptPropertyStore);
				}
				if (store.TryGetNestedProperty("Axis", out ManuscriptPropertiesBase nestedAxisAxisProperties))
				{
					nestedAxisAxisProperties.ApplyVariables(typeof(AxisProperties), variables, converter);
					store.StoreProperty("Axis", nestedAxisAxisProperties.ManuscriptPropertyStore);
				}
				if (store.TryGetNestedProperty("Cells", out ManuscriptPropertiesBase nestedCellsCellsProperties))
				{
					nestedCellsCellsProperties.ApplyVariables(typeof(CellsProperties), variables, converter);
					store.StoreProperty("Cells", nestedCellsCellsProperties.ManuscriptPropertyStore);
				}
				if (store.TryGetNestedProperty("Separator", out ManuscriptPropertiesBase nestedSeparatorColumnSeparatorProperties))
				{
					nestedSeparatorColumnSeparatorProperties.ApplyVariables(typeof(ColumnSeparatorProperties), variables, converter);
					store.StoreProperty("Separator", nestedSeparatorColumnSeparatorProperties.ManuscriptPropertyStore);
				}
			});
		}

		/// <summary>
		/// Copies this object's settings onto target. A null target throws ArgumentNullException;
		/// the base class copies its own part first. If target is not a ColumnProperties, nothing
		/// column-specific is copied. The filter receives this source object and a property name; a
		/// null filter copies everything, and the same filter is passed down into nested and
		/// channel copies.
		/// </summary>
		public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
			if (null == target)
				throw new ArgumentNullException(nameof(target));

			base.ApplyTo(target, recordFactory, filter);

			// Returning here is not an error: a target of another OrderedChannelPropertiesBase
			// type still receives the base-class settings copied above.
			if (target is not ColumnProperties sourceTarget)
				return;

			// Scalar values are assigned through the target's setters, so the target's own rules
			// apply; for instance, a non-positive Proportion would be dropped there, although this
			// source can only hold a positive one.
			if (filter is null || filter(this, nameof(ColumnType)))
				sourceTarget.ColumnType = ColumnType;

			if (filter is null || filter(this, nameof(AddNewSeriesAutomatically)))
				sourceTarget.AddNewSeriesAutomatically = AddNewSeriesAutomatically;

			if (filter is null || filter(this, nameof(UseCustomMargin)))
				sourceTarget.UseCustomMargin = UseCustomMargin;
			if (filter is null || filter(this, nameof(MarginLeft)))
				sourceTarget.MarginLeft = MarginLeft;
			if (filter is null || filter(this, nameof(MarginRight)))
				sourceTarget.MarginRight = MarginRight;

			if (filter is null || filter(this, nameof(DefaultCellText)))
				sourceTarget.DefaultCellText = DefaultCellText;
			if (filter is null || filter(this, nameof(UseCustomCellText)))
				sourceTarget.UseCustomCellText = UseCustomCellText;
			if (filter is null || filter(this, nameof(UseCustomCellTextAlignment)))
				sourceTarget.UseCustomCellTextAlignment = UseCustomCellTextAlignment;
			if (filter is null || filter(this, nameof(DefaultCellTextAlignment)))
				sourceTarget.DefaultCellTextAlignment = DefaultCellTextAlignment;
			if (filter is null || filter(this, nameof(UseCustomSymbolHorizontalAlignment)))
				sourceTarget.UseCustomSymbolHorizontalAlignment = UseCustomSymbolHorizontalAlignment;
			if (filter is null || filter(this, nameof(SymbolHorizontalAlignment)))
				sourceTarget.SymbolHorizontalAlignment = SymbolHorizontalAlignment;

			if (filter is null || filter(this, nameof(UseCustomWidth)))
				sourceTarget.UseCustomWidth = UseCustomWidth;
			if (filter is null || filter(this, nameof(Width)))
				sourceTarget.Width = Width;
			if (filter is null || filter(this, nameof(UseProportion)))
				sourceTarget.UseProportion = UseProportion;
			if (filter is null || filter(this, nameof(Proportion)))
				sourceTarget.Proportion = Proportion;

			// Copies the reference, not a clone, so after this the two columns share one
			// expression context.
			if (filter is null || filter(this, nameof(ExpressionContext)))
				sourceTarget.ExpressionContext = ExpressionContext;

			// A null source here is treated as an error. A null destination is replaced by a new
			// instance from recordFactory.Create, given this property's name and the source; if
			// the factory returns null, a default-constructed instance is used. The source's
			// values are then copied into the destination.
			if (filter is null || filter(this, nameof(UnusedSeries)))
			{
				var source = UnusedSeries;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(UnusedSeries)}' in source must not be null.");
				var destination = sourceTarget.UnusedSeries;
				if (destination is null)
					destination = sourceTarget.UnusedSeries =
						(UnusedSeriesNestedProperties)recordFactory.Create(typeof(UnusedSeriesNestedProperties), nameof(UnusedSeries), source) ?? new UnusedSeriesNestedProperties();
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Header has no setter, so the target must already hold an instance; if it does not,
			// the copy stops with an ArgumentException instead of creating one.
			if (filter is null || filter(this, nameof(Header)))
			{
				var source = Header;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(Header)}' in source must not be null.");
				var destination = sourceTarget.Header;
				if (destination is null)
					throw new ArgumentException($"Nested target property '{nameof(Header)}' must not be null because it does not have a setter.");
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Same rule as Header: both source and target instances must exist, because a missing
			// target footer cannot be assigned.
			if (filter is null || filter(this, nameof(Footer)))
			{
				var source = Footer;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(Footer)}' in source must not be null.");
				var destination = sourceTarget.Footer;
				if (destination is null)
					throw new ArgumentException($"Nested target property '{nameof(Footer)}' must not be null because it does not have a setter.");
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Same in-place rule as Header and Footer, since CellFont is get-only.
			if (filter is null || filter(this, nameof(CellFont)))
			{
				var source = CellFont;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(CellFont)}' in source must not be null.");
				var destination = sourceTarget.CellFont;
				if (destination is null)
					throw new ArgumentException($"Nested target property '{nameof(CellFont)}' must not be null because it does not have a setter.");
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Same create-when-missing path as UnusedSeries, because Axis has a setter; a factory
			// returning null falls back to a new AxisProperties.
			if (filter is null || filter(this, nameof(Axis)))
			{
				var source = Axis;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(Axis)}' in source must not be null.");
				var destination = sourceTarget.Axis;
				if (destination is null)
					destination = sourceTarget.Axis =
						(AxisProperties)recordFactory.Create(typeof(AxisProperties), nameof(Axis), source) ?? new AxisProperties();
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Cells follows the same path as Axis: create through the factory, or
			// default-construct, when the target has none.
			if (filter is null || filter(this, nameof(Cells)))
			{
				var source = Cells;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(Cells)}' in source must not be null.");
				var destination = sourceTarget.Cells;
				if (destination is null)
					destination = sourceTarget.Cells =
						(CellsProperties)recordFactory.Create(typeof(CellsProperties), nameof(Cells), source) ?? new CellsProperties();
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Separator is get-only, so a missing target separator is an error, as with Header.
			if (filter is null || filter(this, nameof(Separator)))
			{
				var source = Separator;
				if (source is null)
					throw new ArgumentException($"Nested property '{nameof(Separator)}' in source must not be null.");
				var destination = sourceTarget.Separator;
				if (destination is null)
					throw new ArgumentException($"Nested target property '{nameof(Separator)}' must not be null because it does not have a setter.");
				
				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			// Both channel lists must exist; the pairing of source and target channels is left
			// entirely to ManuscriptUtilities.ForEachIndex, which also receives the filter.
			if (filter is null || filter(this, nameof(Channels)))
			{
				var source = Channels;
				var destination = sourceTarget.Channels;
				if (null == source)
					throw new ArgumentException($"Channel source list '{nameof(Channels)}' must not be null.");
				if (null == destination)
					throw new ArgumentException($"Channel target list '{nameof(Channels)}' must not be null.");
				
				ManuscriptUtilities.ForEachIndex(source, destination, recordFactory, filter);
			}
		}

		/// <summary>
		/// Fills this object from a stored record. Each scalar follows the same steps: a stored
		/// value of the exact type is assigned directly, any other non-null value goes through the
		/// converter. With nothing stored, an object that does not implement IPropertyDefault gets
		/// the hard-coded default; one that does gets its own default when it has one for that
		/// name, and otherwise the hard-coded value. The base class loads first, and nested records
		/// and channels are loaded after all scalars.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
		{
			// Base-class values are loaded before anything else here, so the column-specific steps
			// below see them already in place.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

			object? value_ColumnType = __store.GetPropertyObject("ColumnType");
			// For example, a stored boxed ColumnType is assigned as is, while a value of another
			// type is handed to the converter, which may throw if it cannot convert it.
			if (value_ColumnType != null)
			{
				if (value_ColumnType is ColumnType value_ColumnType_Cast)
					ColumnType = value_ColumnType_Cast;
				else
					ColumnType = __converter.ChangeType<ColumnType>(value_ColumnType);
			}
			else
			{
				// With no stored value and no IPropertyDefault, the converter builds the value
				// through CreateType instead of using a literal constant.
				if (this is not IPropertyDefault value_ColumnType_DefaultValue)
					ColumnType = (ColumnType)__converter.CreateType(typeof(ColumnType));
				else if (value_ColumnType_DefaultValue.HasDefaultValue("ColumnType"))
				{
					// If this object reports a default for ColumnType but that default is null,
					// none of the branches assigns anything, so ColumnType keeps whatever value it
					// held before loading.
					object? value_ColumnType_DefaultValue_value = value_ColumnType_DefaultValue.GetDefaultValue("ColumnType");
					if (value_ColumnType_DefaultValue_value is ColumnType value_ColumnType_DefaultValue_value_Cast)
						ColumnType = value_ColumnType_DefaultValue_value_Cast;
					else if (value_ColumnType_DefaultValue_value != null)
						ColumnType = __converter.ChangeType<ColumnType>(value_ColumnType_DefaultValue_value);
				}
				else
					ColumnType = (ColumnType)__converter.CreateType(typeof(ColumnType));
			}

			// Same pattern as ColumnType with false as the fallback; here too a reported default
			// of null leaves the current value untouched.
			object? value_AddNewSeriesAutomatically = __store.GetPropertyObject("AddNewSeriesAutomatically");
			if (value_AddNewSeriesAutomatically != null)
			{
				if (value_AddNewSeriesAutomatically is bool value_AddNewSeriesAutomatically_Cast)
					AddNewSeriesAutomatically = value_AddNewSeriesAutomatically_Cast;
				else
					AddNewSeriesAutomatically = __converter.ChangeType<bool>(value_AddNewSeriesAutomatically);
			}
			else
			{
				if (this is not IPropertyDefault value_AddNewSeriesAutomatically_DefaultValue)
					AddNewSeriesAutomatically = false;
				else if (value_AddNewSeriesAutomatically_DefaultValue.HasDefaultValue("AddNewSeriesAutomatically"))
				{
					object? value_AddNewSeriesAutomatically_DefaultValue_value = value_AddNewSeriesAutomatically_DefaultValue.GetDefaultValue("AddNewSeriesAutomatically");
					if (value_AddNewSeriesAutomatically_DefaultValue_value is bool value_AddNewSeriesAutomatically_DefaultValue_value_Cast)
						AddNewSeriesAutomatically = value_AddNewSeriesAutomatically_DefaultValue_value_Cast;
					else if (value_AddNewSeriesAutomatically_DefaultValue_value != null)
						AddNewSeriesAutomatically = __converter.ChangeType<bool>(value_AddNewSeriesAutomatically_DefaultValue_value);
				}
				else
					AddNewSeriesAutomatically = false;
			}

			object? value_UseCustomMargin = __store.GetPropertyObject("UseCustomMargin");
			if (value_UseCustomMargin != null)
			{
				if (value_UseCustomMargin is bool value_UseCustomMargin_Cast)
					UseCustomMargin = value_UseCustomMargin_Cast;
				else
					UseCustomMargin = __converter.ChangeType<bool>(value_UseCustomMargin);
			}
			else
			{
				if (this is not IPropertyDefault value_UseCustomMargin_DefaultValue)
					UseCustomMargin = false;
				else if (value_UseCustomMargin_DefaultValue.HasDefaultValue("UseCustomMargin"))
				{
					object? value_UseCustomMargin_DefaultValue_value = value_UseCustomMargin_DefaultValue.GetDefaultValue("UseCustomMargin");
					if (value_UseCustomMargin_DefaultValue_value is bool value_UseCustomMargin_DefaultValue_value_Cast)
						UseCustomMargin = value_UseCustomMargin_DefaultValue_value_Cast;
					else if (value_UseCustomMargin_DefaultValue_value != null)
						UseCustomMargin = __converter.ChangeType<bool>(value_UseCustomMargin_DefaultValue_value);
				}
				else
					UseCustomMargin = false;
			}

			object? value_MarginLeft = __store.GetPropertyObject("MarginLeft");
			if (value_MarginLeft != null)
			{
				if (value_MarginLeft is double value_MarginLeft_Cast)
					MarginLeft = value_MarginLeft_Cast;
				else
					MarginLeft = __converter.ChangeType<double>(value_MarginLeft);
			}
			else
			{
				if (this is not IPropertyDefault value_MarginLeft_DefaultValue)
					MarginLeft = 0.0;
				else if (value_MarginLeft_DefaultValue.HasDefaultValue("MarginLeft"))
				{
					object? value_MarginLeft_DefaultValue_value = value_MarginLeft_DefaultValue.GetDefaultValue("MarginLeft");
					if (value_MarginLeft_DefaultValue_value is double value_MarginLeft_DefaultValue_value_Cast)
						MarginLeft = value_MarginLeft_DefaultValue_value_Cast;
					else if (value_MarginLeft_DefaultValue_value != null)
						MarginLeft = __converter.ChangeType<double>(value_MarginLeft_DefaultValue_value);
				}
				else
					MarginLeft = 0.0;
			}

			object? value_MarginRight = __store.GetPropertyObject("MarginRight");
			if (value_MarginRight != null)
			{
				if (value_MarginRight is double value_MarginRight_Cast)
					MarginRight = value_MarginRight_Cast;
				else
					MarginRight = __converter.ChangeType<double>(value_MarginRight);
			}
			else
			{
				if (this is not IPropertyDefault value_MarginRight_DefaultValue)
					MarginRight = 0.0;
				else if (value_MarginRight_DefaultValue.HasDefaultValue("MarginRight"))
				{
					object? value_MarginRight_DefaultValue_value = value_MarginRight_DefaultValue.GetDefaultValue("MarginRight");
					if (value_MarginRight_DefaultValue_value is double value_MarginRight_DefaultValue_value_Cast)
						MarginRight = value_MarginRight_DefaultValue_value_Cast;
					else if (value_MarginRight_DefaultValue_value != null)
						MarginRight = __converter.ChangeType<double>(value_MarginRight_DefaultValue_value);
				}
				else
					MarginRight = 0.0;
			}

			// Same pattern, with one difference in the default branch: a reported default that is
			// null is assigned, so DefaultCellText can become null here, unlike the value-type
			// properties, which keep their old value in that case.
			object? value_DefaultCellText = __store.GetPropertyObject("DefaultCellText");
			if (value_DefaultCellText != null)
			{
				if (value_DefaultCellText is string value_DefaultCellText_Cast)
					DefaultCellText = value_DefaultCellText_Cast;
				else
					DefaultCellText = __converter.ChangeType<string>(value_DefaultCellText);
			}
			else
			{
				if (this is not IPropertyDefault value_DefaultCellText_DefaultValue)
					DefaultCellText = "{s .Label}";
				else if (value_DefaultCellText_DefaultValue.HasDefaultValue("DefaultCellText"))
				{
					object? value_DefaultCellText_DefaultValue_value = value_DefaultCellText_DefaultValue.GetDefaultValue("DefaultCellText");
					if (value_DefaultCellText_DefaultValue_value is string value_DefaultCellText_DefaultValue_value_Cast)
						DefaultCellText = value_DefaultCellText_DefaultValue_value_Cast;
					else if (value_DefaultCellText_DefaultValue_value != null)
						DefaultCellText = __converter.ChangeType<string>(value_DefaultCellText_DefaultValue_value);
					else
						DefaultCellText = null!;
				}
				else
					DefaultCellText = "{s .Label}";
			}

			object? value_UseCustomCellText = __store.GetPropertyObject("UseCustomCellText");
			if (value_UseCustomCellText != null)
			{
				if (value_UseCustomCellText is bool value_UseCustomCellText_Cast)
					UseCustomCellText = value_UseCustomCellText_Cast;
				else
					UseCustomCellText = __converter.ChangeType<bool>(value_UseCustomCellText);
			}
			else
			{
				if (this is not IPropertyDefault value_UseCustomCellText_DefaultValue)
					UseCustomCellText = false;
				else if (value_UseCustomCellText_DefaultValue.HasDefaultValue("UseCustomCellText"))
				{
					object? value_UseCustomCellText_DefaultValue_value = value_UseCustomCellText_DefaultValue.GetDefaultValue("UseCustomCellText");
					if (value_UseCustomCellText_DefaultValue_value is bool value_UseCustomCellText_DefaultValue_value_Cast)
						UseCustomCellText = value_UseCustomCellText_DefaultValue_value_Cast;
					else if (value_UseCustomCellText_DefaultValue_value != null)
						UseCustomCellText = __converter.ChangeType<bool>(value_UseCustomCellText_DefaultValue_value);
				}
				else
					UseCustomCellText = false;
			}

			object? value_UseCustomCellTextAlignment = __store.GetPropertyObject("UseCustomCellTextAlignment");
			if (value_UseCustomCellTextAlignment != null)
			{
				if (value_UseCustomCellTextAlignment is bool value_UseCustomCellTextAlignment_Cast)
					UseCustomCellTextAlignment = value_UseCustomCellTextAlignment_Cast;
				else
					UseCustomCellTextAlignment = __converter.ChangeType<bool>(value_UseCustomCellTextAlignment);
			}
			else
			{
				if (this is not IPropertyDefault value_UseCustomCellTextAlignment_DefaultValue)
					UseCustomCellTextAlignment = false;
				else if (value_UseCustomCellTextAlignment_DefaultValue.HasDefaultValue("UseCustomCellTextAlignment"))
				{
					object? value_UseCustomCellTextAlignment_DefaultValue_value = value_UseCustomCellTextAlignment_DefaultValue.GetDefaultValue("UseCustomCellTextAlignment");
					if (value_UseCustomCellTextAlignment_DefaultValue_value is bool value_UseCustomCellTextAlignment_DefaultValue_value_Cast)
						UseCustomCellTextAlignment = value_UseCustomCellTextAlignment_DefaultValue_value_Cast;
					else if (value_UseCustomCellTextAlignment_DefaultValue_value != null)
						UseCustomCellTextAlignment = __converter.ChangeType<bool>(value_UseCustomCellTextAlignment_DefaultValue_value);
				}
				else
					UseCustomCellTextAlignment = false;
			}

			object? value_DefaultCellTextAlignment = __store.GetPropertyObject("DefaultCellTextAlignment");
			if (value_DefaultCellTextAlignment != null)
			{
				if (value_DefaultCellTextAlignment is System.Windows.TextAlignment value_DefaultCellTextAlignment_Cast)
					DefaultCellTextAlignment = value_DefaultCellTextAlignment_Cast;
				else
					DefaultCellTextAlignment = __converter.ChangeType<System.Windows.TextAlignment>(value_DefaultCellTextAlignment);
			}
			else
			{
				if (this is not IPropertyDefault value_DefaultCellTextAlignment_DefaultValue)
					DefaultCellTextAlignment = System.Windows.TextAlignment.Left;
				else if (value_DefaultCellTextAlignment_DefaultValue.HasDefaultValue("DefaultCellTextAlignment"))
				{
					object? value_DefaultCellTextAlignment_DefaultValue_value = value_DefaultCellTextAlignment_DefaultValue.GetDefaultValue("DefaultCellTextAlignment");
					if (value_DefaultCellTextAlignment_DefaultValue_value is System.Windows.TextAlignment value_DefaultCellTextAlignment_DefaultValue_value_Cast)
						DefaultCellTextAlignment = value_DefaultCellTextAlignment_DefaultValue_value_Cast;
					else if (value_DefaultCellTextAlignment_DefaultValue_value != null)
						DefaultCellTextAlignment = __converter.ChangeType<System.Windows.TextAlignment>(value_DefaultCellTextAlignment_DefaultValue_value);
				}
				else
					DefaultCellTextAlignment = System.Windows.TextAlignment.Left;
			}

			object? value_UseCustomSymbolHorizontalAlignment = __store.GetPropertyObject("UseCustomSymbolHorizontalAlignment");
			if (value_UseCustomSymbolHorizontalAlignment != null)
			{
				if (value_UseCustomSymbolHorizontalAlignment is bool value_UseCustomSymbolHorizontalAlignment_Cast)
					UseCustomSymbolHorizontalAlignment = value_UseCustomSymbolHorizontalAlignment_Cast;
				else
					UseCustomSymbolHorizontalAlignment = __converter.ChangeType<bool>(value_UseCustomSymbolHorizontalAlignment);
			}
			else
			{
				if (this is not IPropertyDefault value_UseCustomSymbolHorizontalAlignment_DefaultValue)
					UseCustomSymbolHorizontalAlignment = false;
				else if (value_UseCustomSymbolHorizontalAlignment_DefaultValue.HasDefaultValue("UseCustomSymbolHorizontalAlignment"))
				{
					object? value_UseCustomSymbolHorizontalAlignment_DefaultValue_value = value_UseCustomSymbolHorizontalAlignment_DefaultValue.GetDefaultValue("UseCustomSymbolHorizontalAlignment");
					if (value_UseCustomSymbolHorizontalAlignment_DefaultValue_value is bool value_UseCustomSymbolHorizontalAlignment_DefaultValue_value_Cast)
						UseCustomSymbolHorizontalAlignment = value_UseCustomSymbolHorizontalAlignment_DefaultValue_value_Cast;
					else if (value_UseCustomSymbolHorizontalAlignment_DefaultValue_value != null)
						UseCustomSymbolHorizontalAlignment = __converter.ChangeType<bool>(value_UseCustomSymbolHorizontalAlignment_DefaultValue_value);
				}
				else
					UseCustomSymbolHorizontalAlignment = false;
			}

			object? value_SymbolHorizontalAlignment = __store.GetPropertyObject("SymbolHorizontalAlignment");
			if (value_SymbolHorizontalAlignment != null)
			{
				if (value_SymbolHorizontalAlignment is System.Windows.HorizontalAlignment value_SymbolHorizontalAlignment_Cast)
					SymbolHorizontalAlignment = value_SymbolHorizontalAlignment_Cast;
				else
					SymbolHorizontalAlignment = __converter.ChangeType<System.Windows.HorizontalAlignment>(value_SymbolHorizontalAlignment);
			}
			else
			{
				if (this is not IPropertyDefault value_SymbolHorizontalAlignment_DefaultValue)
					SymbolHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
				else if (value_SymbolHorizontalAlignment_DefaultValue.HasDefaultValue("SymbolHorizontalAlignment"))
				{
					object? value_SymbolHorizontalAlignment_DefaultValue_value = value_SymbolHorizontalAlignment_DefaultValue.GetDefaultValue("SymbolHorizontalAlignment");
					if (value_SymbolHorizontalAlignment_DefaultValue_value is System.Windows.HorizontalAlignment value_SymbolHorizontalAlignment_DefaultValue_value_Cast)
						SymbolHorizontalAlignment = value_SymbolHorizontalAlignment_DefaultValue_value_Cast;
					else if (value_SymbolHorizontalAlignment_DefaultValue_value != null)
						SymbolHorizontalAlignment = __converter.ChangeType<System.Windows.HorizontalAlignment>(value_SymbolHorizontalAlignment_DefaultValue_value);
				}
				else
					SymbolHorizontalAlignment = System.Windows.HorizontalAlignment.Left;
			}

			object? value_UseCustomWidth = __store.GetPropertyObject("UseCustomWidth");
			if (value_UseCustomWidth != null)
			{
				if (value_UseCustomWidth is bool value_UseCustomWidth_Cast)
					UseCustomWidth = value_UseCustomWidth_Cast;
				else
					UseCustomWidth = __converter.ChangeType<bool>(value_UseCustomWidth);
			}
			else
			{
				if (this is not IPropertyDefault value_UseCustomWidth_DefaultValue)
					UseCustomWidth = false;
				else if (value_UseCustomWidth_DefaultValue.HasDefaultValue("UseCustomWidth"))
				{
					object? value_UseCustomWidth_DefaultValue_value = value_UseCustomWidth_DefaultValue.GetDefaultValue("UseCustomWidth");
					if (value_UseCustomWidth_DefaultValue_value is bool value_UseCustomWidth_DefaultValue_value_Cast)
						UseCustomWidth = value_UseCustomWidth_DefaultValue_value_Cast;
					else if (value_UseCustomWidth_DefaultValue_value != null)
						UseCustomWidth = __converter.ChangeType<bool>(value_UseCustomWidth_DefaultValue_value);
				}
				else
					UseCustomWidth = false;
			}

			// Traced: no stored Width and no IPropertyDefault gives 100.0; a stored string such as
			// "120" goes through the converter; a stored boxed double 80.0 is assigned directly.
			object? value_Width = __store.GetPropertyObject("Width");
			if (value_Width != null)
			{
				if (value_Width is double value_Width_Cast)
					Width = value_Width_Cast;
				else
					Width = __converter.ChangeType<double>(value_Width);
			}
			else
			{
				if (this is not IPropertyDefault value_Width_DefaultValue)
					Width = 100.0;
				else if (value_Width_DefaultValue.HasDefaultValue("Width"))
				{
					object? value_Width_DefaultValue_value = value_Width_DefaultValue.GetDefaultValue("Width");
					if (value_Width_DefaultValue_value is double value_Width_DefaultValue_value_Cast)
						Width = value_Width_DefaultValue_value_Cast;
					else if (value_Width_DefaultValue_value != null)
						Width = __converter.ChangeType<double>(value_Width_DefaultValue_value);
				}
				else
					Width = 100.0;
			}

			object? value_UseProportion = __store.GetPropertyObject("UseProportion");
			if (value_UseProportion != null)
			{
				if (value_UseProportion is bool value_UseProportion_Cast)
					UseProportion = value_UseProportion_Cast;
				else
					UseProportion = __converter.ChangeType<bool>(value_UseProportion);
			}
			else
			{
				if (this is not IPropertyDefault value_UseProportion_DefaultValue)
					UseProportion = false;
				else if (value_UseProportion_DefaultValue.HasDefaultValue("UseProportion"))
				{
					object? value_UseProportion_DefaultValue_value = value_UseProportion_DefaultValue.GetDefaultValue("UseProportion");
					if (value_UseProportion_DefaultValue_value is bool value_UseProportion_DefaultValue_value_Cast)
						UseProportion = value_UseProportion_DefaultValue_value_Cast;
					else if (value_UseProportion_DefaultValue_value != null)
						UseProportion = __converter.ChangeType<bool>(value_UseProportion_DefaultValue_value);
				}
				else
					UseProportion = false;
			}

			// Whatever is found goes through the Proportion setter, so a stored 0 or negative
			// value is ignored and a fresh object keeps 1.0.
			object? value_Proportion = __store.GetPropertyObject("Proportion");
			if (value_Proportion != null)
			{
				if (value_Proportion is double value_Proportion_Cast)
					Proportion = value_Proportion_Cast;
				else
					Proportion = __converter.ChangeType<double>(value_Proportion);
			}
			else
			{
				if (this is not IPropertyDefault value_Proportion_DefaultValue)
					Proportion = 1.0;
				else if (value_Proportion_DefaultValue.HasDefaultValue("Proportion"))
				{
					object? value_Proportion_DefaultValue_value = value_Proportion_DefaultValue.GetDefaultValue("Proportion");
					if (value_Proportion_DefaultValue_value is double value_Proportion_DefaultValue_value_Cast)
						Proportion = value_Proportion_DefaultValue_value_Cast;
					else if (value_Proportion_DefaultValue_value != null)
						Proportion = __converter.ChangeType<double>(value_Proportion_DefaultValue_value);
				}
				else
					Proportion = 1.0;
			}

			// A nested record is read as an ImmutableSearchTree; if the entry is absent or of
			// another type, an empty tree is used, so the nested object is still loaded and picks
			// up its defaults. An existing UnusedSeries is loaded in place; otherwise the factory
			// is asked for one, and if it returns null the property stays unset.
			var value_UnusedSeries = __store.GetPropertyObject("UnusedSeries") as ImmutableSearchTree<string, object>;
			{
				var destination = UnusedSeries;
				if (destination != null)
					new AnalysisChannelProperties("UnusedSeries", value_UnusedSeries ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<UnusedSeriesNestedProperties>(destination, __converter, __factory);
				else
				{
					AnalysisChannelProperties store_destination = new AnalysisChannelProperties("UnusedSeries", value_UnusedSeries ?? ImmutableSearchTree<string, object>.Empty);
					UnusedSeriesNestedProperties destination2 = (UnusedSeriesNestedProperties)__factory.Create(typeof(UnusedSeriesNestedProperties), "UnusedSeries", store_destination);
					if (destination2 != null)
					{
						store_destination.LoadRecord<UnusedSeriesNestedProperties>(destination2, __converter, __factory);
						UnusedSeries = destination2;
					}
				}
			}
			// Header has no setter, so there is no create path: an existing instance is loaded in
			// place, and a null one is skipped.
			var value_Header = __store.GetPropertyObject("Header") as ImmutableSearchTree<string, object>;
			{
				var destination = Header;
				if (destination != null)
					new AnalysisChannelProperties("Header", value_Header ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<ColumnHeaderProperties>(destination, __converter, __factory);
			}
			// Loaded in place like Header; no instance is created when it is null.
			var value_Footer = __store.GetPropertyObject("Footer") as ImmutableSearchTree<string, object>;
			{
				var destination = Footer;
				if (destination != null)
					new AnalysisChannelProperties("Footer", value_Footer ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<ColumnHeaderProperties>(destination, __converter, __factory);
			}
			// Loaded in place like Header; no instance is created when it is null.
			var value_CellFont = __store.GetPropertyObject("CellFont") as ImmutableSearchTree<string, object>;
			{
				var destination = CellFont;
				if (destination != null)
					new AnalysisChannelProperties("CellFont", value_CellFont ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<Analyses.Common.FontProperties>(destination, __converter, __factory);
			}
			// Same load-or-create path as UnusedSeries; the new instance is assigned only after
			// its record has been loaded.
			var value_Axis = __store.GetPropertyObject("Axis") as ImmutableSearchTree<string, object>;
			{
				var destination = Axis;
				if (destination != null)
					new AnalysisChannelProperties("Axis", value_Axis ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<AxisProperties>(destination, __converter, __factory);
				else
				{
					AnalysisChannelProperties store_destination = new AnalysisChannelProperties("Axis", value_Axis ?? ImmutableSearchTree<string, object>.Empty);
					AxisProperties destination2 = (AxisProperties)__factory.Create(typeof(AxisProperties), "Axis", store_destination);
					if (destination2 != null)
					{
						store_destination.LoadRecord<AxisProperties>(destination2, __converter, __factory);
						Axis = destination2;
					}
				}
			}
			// Same load-or-create path as Axis; a null result from the factory leaves Cells unset.
			var value_Cells = __store.GetPropertyObject("Cells") as ImmutableSearchTree<string, object>;
			{
				var destination = Cells;
				if (destination != null)
					new AnalysisChannelProperties("Cells", value_Cells ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<CellsProperties>(destination, __converter, __factory);
				else
				{
					AnalysisChannelProperties store_destination = new AnalysisChannelProperties("Cells", value_Cells ?? ImmutableSearchTree<string, object>.Empty);
					CellsProperties destination2 = (CellsProperties)__factory.Create(typeof(CellsProperties), "Cells", store_destination);
					if (destination2 != null)
					{
						store_destination.LoadRecord<CellsProperties>(destination2, __converter, __factory);
						Cells = destination2;
					}
				}
			}
			// Get-only like Header, so only an existing instance is loaded.
			var value_Separator = __store.GetPropertyObject("Separator") as ImmutableSearchTree<string, object>;
			{
				var destination = Separator;
				if (destination != null)
					new AnalysisChannelProperties("Separator", value_Separator ?? ImmutableSearchTree<string, object>.Empty)
						.LoadRecord<ColumnSeparatorProperties>(destination, __converter, __factory);
			}

			// Reconciles the live channel list with the stored channels by id. For example, with
			// existing channels A and B and stored channels B and C: B is reloaded in place, C is
			// created, loaded and added, and A is removed, each subject to the factory's ShouldAdd
			// and ShouldDelete checks. The pattern test is only a null check, since Channels is
			// already this type.
			if (Channels is ObservableCollection<GraphGroupProperties> channels)
			{
				// Existing channels indexed by id. A channel with a null id never enters the map,
				// so it can be neither matched nor removed; with duplicate ids only the last one
				// is kept, so earlier duplicates are also left alone.
				var remaining = new Dictionary<string, GraphGroupProperties>();
				foreach (var a in channels)
				{
					string? id = a.AnalysisChannelId;
					if (id != null)
						remaining[id] = a;
				}

				foreach (var a in __store.Channels)
				{
					var id = a.Id;
					// A matched channel is reloaded in place and dropped from the map, so after
					// this loop the map holds only channels the store no longer contains.
					if (remaining.TryGetValue(id, out var v))
					{
						a.LoadRecord(v, __converter, __factory);
						_ = remaining.Remove(id);
					}
					else
					{
						// An unmatched stored channel gets a new object from the factory; a null
						// result skips it. The id is set after loading so it matches the store's
						// id, and a null ShouldAdd means the channel is always added.
						var v2 = (GraphGroupProperties)__factory.Create(typeof(GraphGroupProperties), id, a);
						if (v2 != null)
						{
							a.LoadRecord(v2, __converter, __factory);
							v2.AnalysisChannelId = id;
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(id, v2))
								channels.Add(v2);
						}
					}
				}

				// Leftover channels are removed unless ShouldDelete rejects them; a null
				// ShouldDelete removes them all.
				foreach (var a in remaining.Values)
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(a))
						channels.Remove(a);

				// Sorting comes after every add and remove, because new channels were appended at
				// the end and the list must be in order again before it is used.
				OrderedChannelSorter.Sort(channels);
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
