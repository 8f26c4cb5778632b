/*
 * Describes one bar-chart cell: text formatting inherited from TextProperties, plus a value id, a
 * point in time, an order index, two colours and bold and italic flags. Every own setter except
 * the channel id goes through UpdateProperty. ApplyTo copies the base text settings, then, for a
 * CellProperties target, each own property whose name passes the filter. Variable resolution,
 * registered in the static constructor, covers only the inherited text properties. Loading from a
 * store fills only ValueId and PointInTime; the index, the colours and the style flags are not
 * read here and keep their current values.
 */
#pragma warning restore IDE1006

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart {
/// <summary>
/// Serves as the item type of CellsProperties.Channels, which matches cells to stored channels by
/// AnalysisChannelId when loading and sorts the collection afterwards.
/// </summary>
public class CellProperties : global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties, global::ZallaRen.AnalyticsProperties.IOrderedChannelProperties, global::ZallaRen.AnalyticsProperties.IChannelItem, global::ZallaRen.AnalyticsProperties.Analyses.ICalendarIndexItem {
	private int m_index;
	private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_backgroundColor;
	private global::ZallaRen.AnalyticsProperties.Analyses.GradientColor m_foregroundColor;
	private bool m_isBold;
	private bool m_isItalic;
	/// <summary>
	/// Starts as an empty string, the same value the loader falls back to when there is neither a
	/// stored value nor a default.
	/// </summary>
	private string m_sourceId = string.Empty;
	/// <summary>
	/// Starts at PointInTime.Empty. When loading finds no stored value and no default, the property
	/// instead gets whatever the converter makes of an empty string.
	/// </summary>
	private global::ZallaRen.Common.Entities.PointInTime m_pointInTime = global::ZallaRen.Common.Entities.PointInTime.Empty;

	/// <summary>
	/// Creates a new FontProperties for each call, so two cells built this way never share a font
	/// instance.
	/// </summary>
	public CellProperties() : this(new global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties())
	{
	}

	public CellProperties(global::ZallaRen.AnalyticsProperties.Analyses.Common.FontProperties font) : base(font, null)
	{
	}

	/// <summary>
	/// A plain auto-property that does not go through UpdateProperty. For cells that
	/// CellsProperties creates while loading, it is set to the id of their stored channel.
	/// </summary>
	[global::ZallaRen.AnalyticsProperties.ManuscriptChannelIdPropertyAttribute]
	public string AnalysisChannelId { get; set; }

	/// <summary>
	/// The attribute's empty-string default matches the loader's final fallback for ValueId.
	/// </summary>
	[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Source id", Default = "", PersistOnlyWhenOtherChanges = true)]
	public string ValueId {
		get => m_sourceId;
		set => UpdateProperty(ref m_sourceId, value);
	}

	[global::ZallaRen.AnalyticsProperties.ManuscriptPropertyAttribute("Point in time", Default = "", PersistOnlyWhenOtherChanges = true)]
	public global::ZallaRen.Common.Entities.PointInTime PointInTime {
		get => m_pointInTime;
		set => UpdateProperty(ref m_pointInTime, value);
	}

	[global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
	public int Index {
		get => m_index;
		set => UpdateProperty(ref m_index, value);
	}

	[global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
	public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor BackgroundColor {
		get => m_backgroundColor;
		set => UpdateProperty(ref m_backgroundColor, value);
	}

	[global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
	public global::ZallaRen.AnalyticsProperties.Analyses.GradientColor ForegroundColor {
		get => m_foregroundColor;
		set => UpdateProperty(ref m_foregroundColor, value);
	}

	[global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
	public bool IsBold {
		get => m_isBold;
		set => UpdateProperty(ref m_isBold, value);
	}

	[global::ZallaRen.AnalyticsProperties.PresentationPropertyAttribute]
	public bool IsItalic {
		get => m_isItalic;
		set => UpdateProperty(ref m_isItalic, value);
	}

	/// <summary>
	/// Registers the cell's variable handler once, when the type is first used.
	/// </summary>
	static CellProperties()
	{
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties>(ApplyVariablesGenerated);
	}

	/// <summary>
	/// Apply the properties from this <see cref="CellProperties" /> to the
	/// provided <see cref="TextProperties" />.
	/// </summary>
	/// <param name="target">The target as <see cref="TextProperties" />.</param>
	/// <param name="recordFactory">A <see cref="IRecordFactory" />.</param>
	/// <param name="filter">
	/// Optional predicate deciding per property name whether the property is applied.
	/// </param>
	public override void ApplyTo(
		global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties target,
		global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory,
		global::System.Func<object, string, bool>? filter = null)
	{
		if(target== null)
			throw new global::System.ArgumentNullException(nameof(target));
		// Base text settings go first and reach any TextProperties target; the cell-specific
		// copies below run only when the target is also a CellProperties.
		base.ApplyTo(target,recordFactory, filter);

		if(target is not global::ZallaRen.AnalyticsProperties.Analyses.BarChart.CellProperties o)
			return;

		// Each own property is gated separately by its name. For example, a filter that accepts
		// only "IsBold" copies the bold flag and none of the other six cell properties, plus
		// whatever base settings the filter allows.
		if((filter == null || filter(this, "ValueId")))
		{
			o.ValueId = this.ValueId;
		}

		if((filter == null || filter(this, "PointInTime")))
		{
			o.PointInTime = this.PointInTime;
		}

		if((filter == null || filter(this, "Index")))
		{
			o.Index = this.Index;
		}

		if((filter == null || filter(this, "BackgroundColor")))
		{
			o.BackgroundColor = this.BackgroundColor;
		}

		if((filter == null || filter(this, "ForegroundColor")))
		{
			o.ForegroundColor = this.ForegroundColor;
		}

		if((filter == null || filter(this, "IsBold")))
		{
			o.IsBold = this.IsBold;
		}

		if((filter == null || filter(this, "IsItalic")))
		{
			o.IsItalic = this.IsItalic;
		}
	}

	static void ApplyVariablesGenerated(
		global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store,
		global::System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables,
		global::ZallaRen.Common.IConverter __converter)
	{
		// Only the TextProperties-level variables are resolved; none of the cell's own properties
		// take values from variables.
		global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.Common.TextProperties), __store, __variables, __converter);
	}

	/// <summary>
	/// Loads the current properties from the provided persistence store.
	/// </summary>
	/// <param name="__store">A <see cref="ManuscriptPropertiesBase"/> instance containing the stored values of this object.</param>
	/// <param name="__converter">An <see cref="IConverter"/> to convert property values if necessary.</param>
	/// <param name="__factory">An <see cref="IRecordFactory"/> to create new instances.</param>
	protected override void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
	{
		// Base values load first. Each of the two fields below is then resolved in the same order:
		// the stored value, then a default reported through IPropertyDefault, then a fixed
		// fallback.
		base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		object? __rawValueId;
		if((__rawValueId=__store.GetPropertyObject("ValueId"))!=null)
		{
			// A stored string is used as is; any other non-null stored value is handed to the
			// converter's ChangeType<string>.
			if(__rawValueId is string __castedValueId)
			{
				this.ValueId=__castedValueId;
			}
			else
			{
				this.ValueId=global::ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<string>(__converter, __rawValueId);
			}
		}
		else
		{
			// The IPropertyDefault check happens at run time. If this instance does not implement
			// it, or reports no default for "ValueId", ValueId becomes an empty string.
			if(this is global::ZallaRen.AnalyticsProperties.IPropertyDefault __defaultValueId && __defaultValueId.HasDefaultValue("ValueId"))
			{
				var __defaultRawValueId=__defaultValueId.GetDefaultValue("ValueId");
				if(__defaultRawValueId is string __defaultCastedValueId)
				{
					this.ValueId=__defaultCastedValueId;
				}
				else if(__defaultRawValueId != null)
				{
					this.ValueId=global::ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<string>(__converter, __defaultRawValueId);
				}
				else
				{
					// A default that exists but is null sets ValueId to null, despite the
					// non-nullable declaration.
					this.ValueId=null!;
				}
			}
			else
			{
				this.ValueId="";
			}
		}
		object? __rawPointInTime;
		if((__rawPointInTime=__store.GetPropertyObject("PointInTime"))!=null)
		{
			// A stored PointInTime is used directly; other non-null values go through
			// ChangeType<PointInTime>.
			if(__rawPointInTime is global::ZallaRen.Common.Entities.PointInTime __castedPointInTime)
			{
				this.PointInTime=__castedPointInTime;
			}
			else
			{
				this.PointInTime=global::ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, __rawPointInTime);
			}
		}
		else
		{
			if(this is global::ZallaRen.AnalyticsProperties.IPropertyDefault __defaultPointInTime && __defaultPointInTime.HasDefaultValue("PointInTime"))
			{
				var __defaultRawPointInTime=__defaultPointInTime.GetDefaultValue("PointInTime");
				if(__defaultRawPointInTime is global::ZallaRen.Common.Entities.PointInTime __defaultCastedPointInTime)
				{
					this.PointInTime=__defaultCastedPointInTime;
				}
				else if(__defaultRawPointInTime != null)
				{
					this.PointInTime=global::ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, __defaultRawPointInTime);
				}
				else
				{
					// A default that exists but is null is assigned as null here as well.
					this.PointInTime=null!;
				}
			}
			else
			{
				// With no stored value and no default, an empty string is converted to a
				// PointInTime by the converter, rather than being set to PointInTime.Empty as the
				// field initialiser does.
				this.PointInTime=global::ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(__converter, "");
			}
		}
		(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
	}
}
}
