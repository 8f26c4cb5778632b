/*
 * Describes one date on a yield curve: a point in time and a flag saying whether it stands for the
 * latest value, each with a string that can name a document variable supplying it. The registered
 * ApplyVariablesGenerated writes resolved variable values into a property store.
 * LoadRecordFromStoreGenerated reads that store into the properties, using defaults when entries
 * are absent. ApplyTo copies values and links to another definition under an optional filter, and
 * every new instance receives its own channel id.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.YieldCurve
{
	/// <summary>
	/// YieldCurveDateDefinition - defines a date of the yield curve.
	/// </summary>
	[System.CLSCompliant(false)]
	[ManuscriptGenerator()]
	public class YieldCurveDateDefinition : ChannelIdPropertiesBase, IGeneratedApplyProperties<YieldCurveDateDefinition>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="YieldCurveDateDefinition"/> class.
		/// </summary>
		public YieldCurveDateDefinition()
		{
			// The id comes from Manuscript.CreateChannelId at construction; ApplyTo does not copy
			// ChannelId, so a target keeps its own.
			ChannelId = Manuscript.CreateChannelId();
		}

		///<summary>
		/// The date.
		///</summary>
		[ManuscriptProperty("The date")]
		public PointInTime Date
		{
			get { return m_date; }
			set { this.UpdateProperty(ref m_date, value); }
		}
		/// <summary>
		/// A new instance holds PointInTime.Empty, but a load with no stored or non-null default
		/// value sets Date to null, so readers may see either.
		/// </summary>
		PointInTime m_date = PointInTime.Empty;

		///<summary>
		/// True if the date represents the latest value.
		///</summary>
		[ManuscriptProperty("The latest value")]
		public bool RepresentsLatestValue
		{
			get { return m_representsLatestValue; }
			set { this.UpdateProperty(ref m_representsLatestValue, value); }
		}
		/// <summary>
		/// Starts false; the load fallback takes whatever converter.CreateType(typeof(bool))
		/// returns.
		/// </summary>
		bool m_representsLatestValue;

		/// <summary>
		/// Not copied by ApplyTo and not read from or written to the store, so it exists only on
		/// this in-memory instance.
		/// </summary>
		public bool IsNew { get; set; }

		static YieldCurveDateDefinition()
		{
			// Registers the variable step for this type once, before first use.
			ManuscriptUtilities.RegisterApplyVariables<YieldCurveDateDefinition>(ApplyVariablesGenerated);
		}

		#region IGeneratedApplyProperties Members

		/// <summary>
		/// The cast throws InvalidCastException for a target of another type; a null target passes
		/// the cast and ApplyTo then throws ArgumentNullException.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
		{
			ApplyTo((YieldCurveDateDefinition) target, recordFactory, filter);
		}

		/// <summary>
		/// Applies this object to the specified target.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="recordFactory">The record factory.</param>
		/// <param name="filter">If not <c>null</c>, the property's name is passed. Only properties that are passed are set.</param>
		/// <exception cref="ArgumentNullException"><paramref name="target" /> is <c>null</c>.</exception>
		public virtual void ApplyTo(YieldCurveDateDefinition target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			// The filter gets this object and the property name; a null filter copies all four
			// properties, including both source links.
			if (filter == null || filter(this, nameof(Date)))
				target.Date = Date;
			if (filter == null || filter(this, nameof(RepresentsLatestValue)))
				target.RepresentsLatestValue = RepresentsLatestValue;
			if (filter == null || filter(this, nameof(DateSource)))
				target.DateSource = DateSource;
			if (filter == null || filter(this, nameof(RepresentsLatestValueSource)))
				target.RepresentsLatestValueSource = RepresentsLatestValueSource;
		}

		/// <summary>
		/// Resolves only this class's two sources, each into the store under its value key:
		/// DateSource "Variable\\Start" with a known variable writes "Date", while an unknown name
		/// clears "DateSource".
		/// </summary>
		static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			{
				string? __variableName = __store.GetProperty<string>("DateSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("DateSource", null);
					else
					{
						// A null value leaves the store unchanged; a value that is not a
						// PointInTime goes through the converter.
						object value = __variable.ValueFromField(typeof(PointInTime), null);
						if (value != null)
						{
							if (!(value is PointInTime))
							{
								value = __converter.ChangeType(typeof(PointInTime), value);
							}
							__store.StoreProperty("Date", value);
						}
					}
				}
			}

			{
				string? __variableName = __store.GetProperty<string>("RepresentsLatestValueSource", null);
				if ((__variableName != null) && (__variableName.StartsWith("Variable\\", StringComparison.Ordinal)))
				{
					if (!__variables.TryGetValue(__variableName, out DocumentVariable __variable))
						__store.StoreProperty("RepresentsLatestValueSource", null);
					else
					{
						// Same step for the flag; a non-bool value goes through the converter
						// before "RepresentsLatestValue" is written.
						object value = __variable.ValueFromField(typeof(bool), null);
						if (value != null)
						{
							if (!(value is bool))
							{
								value = __converter.ChangeType(typeof(bool), value);
							}
							__store.StoreProperty("RepresentsLatestValue", value);
						}
					}
				}
			}

		}

		/// <summary>
		/// Forwards to the virtual method so a subclass override also runs on interface calls.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// Loads from store.
		/// </summary>
		/// <param name="__store">The parameters.</param>
		/// <param name="__converter">The converter.</param>
		/// <param name="__factory">The factory.</param>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
		{
			{
				// Unlike the flag below, a null default here explicitly sets Date to null instead
				// of leaving it unchanged.
				object? property = __store.GetPropertyObject("Date");
				if (property != null)
				{
					if (property is PointInTime pit)
						Date = pit;
					else
						Date = __converter.ChangeType<PointInTime>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("Date"))
				{
					object? value = defaultable.GetDefaultValue("Date");
					if (value is PointInTime pit)
						Date = pit;
					else if (value != null)
						Date = __converter.ChangeType<PointInTime>(value);
					else
						Date = null;
				}
				else
					Date = null;
			}
			{
				// Stored values are cast or converted; with no store entry and no default, the
				// converter creates the value.
				object? property = __store.GetPropertyObject("RepresentsLatestValue");
				if (property != null)
				{
					if (property is bool)
						RepresentsLatestValue = (bool) property;
					else
						RepresentsLatestValue = __converter.ChangeType<bool>(property);
				}
				else if (this is IPropertyDefault defaultable && defaultable.HasDefaultValue("RepresentsLatestValue"))
				{
					// A null default leaves RepresentsLatestValue unchanged.
					object? value = defaultable.GetDefaultValue("RepresentsLatestValue");
					if (value is bool)
						RepresentsLatestValue = (bool) value;
					else if (value != null)
						RepresentsLatestValue = __converter.ChangeType<bool>(value);
				}
				else
					RepresentsLatestValue = (bool) __converter.CreateType(typeof(bool));
			}
			{
				// Source links have no default tier: a missing key clears the link.
				object? property = __store.GetPropertyObject("DateSource");
				if (property != null)
				{
					if (property is string s)
						DateSource = s;
					else
						DateSource = __converter.ChangeType<string>(property);
				}
				else
					DateSource = null;
			}
			{
				// Same handling for RepresentsLatestValueSource; afterwards,
				// IManuscriptPropertiesState instances are told that loading is done.
				object? property = __store.GetPropertyObject("RepresentsLatestValueSource");
				if (property != null)
				{
					if (property is string s)
						RepresentsLatestValueSource = s;
					else
						RepresentsLatestValueSource = __converter.ChangeType<string>(property);
				}
				else
					RepresentsLatestValueSource = null;
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion

		string? m_dateSource;
		/// <summary>
		/// VariableTargets pairs this source with Date, as ApplyVariablesGenerated does.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "Date" })]
		public string? DateSource
		{
			get { return m_dateSource; }
			set { this.SetProperty(ref m_dateSource, value); }
		}
		string? m_representsLatestValueSource;
		/// <summary>
		/// Pairs with RepresentsLatestValue; only values with the "Variable\\" prefix are resolved.
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "RepresentsLatestValue" })]
		public string? RepresentsLatestValueSource
		{
			get { return m_representsLatestValueSource; }
			set { this.SetProperty(ref m_representsLatestValueSource, value); }
		}
	}
}
