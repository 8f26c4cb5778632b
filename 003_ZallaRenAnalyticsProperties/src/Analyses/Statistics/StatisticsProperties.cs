/*
 * Holds the start and end points in time that bound a statistics calculation, and copies or loads
 * them like the other property records. ApplyTo copies either bound onto another instance when the
 * filter passes it. LoadRecordFromStoreGenerated fills both from a property store, taking the
 * stored value, then an IPropertyDefault default, then a conversion of the attribute's default
 * text through the converter. Both are virtual, so a derived record can extend the copy and the
 * load.
 */
using System;
using ZallaRen.Common;
using System.Collections.Generic;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics
{
	public class StatisticsProperties : PropertyChangedBase,
		IGeneratedApplyProperties<StatisticsProperties>,
		IGeneratedApplyProperties,
		IGeneratedLoadRecord
	{
		/// <summary>
		/// Starts as PointInTime.Empty until a load or copy replaces it.
		/// </summary>
		private PointInTime m_calculationRangeStart = PointInTime.Empty;

		[ManuscriptProperty("Start of calculation range", Default = "")]
		public PointInTime CalculationRangeStart
		{
			get { return m_calculationRangeStart; }
			set { UpdateProperty(ref m_calculationRangeStart, value); }
		}

		private PointInTime m_calculationRangeEnd = PointInTime.Empty;

		[ManuscriptProperty("End of calculation range", Default = "")]
		public PointInTime CalculationRangeEnd
		{
			get { return m_calculationRangeEnd; }
			set { UpdateProperty(ref m_calculationRangeEnd, value); }
		}


		/// <summary>
		/// Registers ApplyVariablesGenerated for this type, although that method leaves the store
		/// unchanged.
		/// </summary>
		static StatisticsProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<StatisticsProperties>(ApplyVariablesGenerated);
		}

		#region IGeneratedApplyProperties Members

		/// <summary>
		/// Casts the untyped target directly: a null target reaches ApplyTo as null and raises
		/// ArgumentNullException there, while a target of another type throws InvalidCastException
		/// here.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((StatisticsProperties)target, recordFactory, filter);
		}

		#endregion


		/// <summary>
		/// Copies each bound when filter is null or returns true for this source and the property
		/// name; a bound the filter rejects keeps target's own value.
		/// </summary>
		public virtual void ApplyTo(StatisticsProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			if (filter == null || filter(this, "CalculationRangeStart"))
				target.CalculationRangeStart = this.CalculationRangeStart;
			if (filter == null || filter(this, "CalculationRangeEnd"))
				target.CalculationRangeEnd = this.CalculationRangeEnd;
		}


		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            IConverter __converter)
        {
			// no nested properties in this class.
        }

		#region IGeneratedLoadRecord Members

		/// <summary>
		/// Routes the interface call to the virtual loader, so an override in a derived class also
		/// runs for interface callers.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		#endregion

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			//
			// CalculationRangeStart
			//
			{
				object __propObject = __store.GetPropertyObject("CalculationRangeStart");
				if (__propObject != null)
				{
					PointInTime __propDefinition;
					// PointInTime is tested with as, so any stored object that is not one is
					// handed to the converter.
					if ((__propDefinition = __propObject as PointInTime) != null)
						CalculationRangeStart = __propDefinition;
					else
						CalculationRangeStart = __converter.ChangeType<PointInTime>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("CalculationRangeStart"))
					{
						var defaultValue = propDefault.GetDefaultValue("CalculationRangeStart");
						PointInTime __defaultDefinition;
						// An IPropertyDefault default of null sets the bound to null rather than
						// leaving it unchanged, unlike the value-type properties elsewhere.
						if ((__defaultDefinition = defaultValue as PointInTime) != null)
							CalculationRangeStart = __defaultDefinition;
						else if (defaultValue != null)
							CalculationRangeStart = __converter.ChangeType<PointInTime>(defaultValue);
						else
							CalculationRangeStart = null;
					}
					else
					{
						// Without any default source, the attribute's declared default text is
						// converted through __converter, so the resulting bound is up to the
						// converter.
						CalculationRangeStart = __converter.ChangeType<PointInTime>("");
					}
				}
			}			
			
			//
			// CalculationRangeEnd
			//
			{
				// The end bound is loaded with the same order of sources as the start.
				object __propObject = __store.GetPropertyObject("CalculationRangeEnd");
				if (__propObject != null)
				{
					PointInTime __propDefinition;
					if ((__propDefinition = __propObject as PointInTime) != null)
						CalculationRangeEnd = __propDefinition;
					else
						CalculationRangeEnd = __converter.ChangeType<PointInTime>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("CalculationRangeEnd"))
					{
						var defaultValue = propDefault.GetDefaultValue("CalculationRangeEnd");
						PointInTime __defaultDefinition;
						if ((__defaultDefinition = defaultValue as PointInTime) != null)
							CalculationRangeEnd = __defaultDefinition;
						else if (defaultValue != null)
							CalculationRangeEnd = __converter.ChangeType<PointInTime>(defaultValue);
						else
							CalculationRangeEnd = null;
					}
					else
					{
						CalculationRangeEnd = __converter.ChangeType<PointInTime>("");
					}
				}
			}			
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
		
	}
}
