/*
 * Holds the per-channel settings of a statistics analysis on top of ListChannelBase, and keeps
 * three output channel ids in step with the switches that need them. Changing CalculationMethod or
 * DisplayMethod reruns one rule that creates or clears OutputCalculationChannelId, and turning
 * CalculateStdDev on or off creates or clears the upper and lower std. dev. ids together. ApplyTo
 * copies these settings onto another instance after the base copy, and
 * LoadRecordFromStoreGenerated fills them from a property store after the base load. In both, the
 * switches are set before the ids, so a copied or stored id replaces any id the switches just
 * created.
 */
using System;
using ZallaRen.Common;
using System.Collections.Generic;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics
{
	public class StatisticsChannelProperties : ListChannelBase
	{
		/// <summary>
		/// Registers ApplyVariablesGenerated with ManuscriptUtilities for this type; as a static
		/// constructor it runs once, before the first instance is made or a static member is used.
		/// </summary>
		static StatisticsChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<StatisticsChannelProperties>(ApplyVariablesGenerated);
		}

		private StatisticsCalculationMethod m_calculationMethod;
		[ManuscriptProperty("Statistics calculation method",
			 Default = StatisticsCalculationMethod.None, DirectsOtherProperties = true)]
		public StatisticsCalculationMethod CalculationMethod
		{
			get { return m_calculationMethod; }
			set
			{
				// Setting the current value again does nothing: no channel id is created or
				// cleared and no change event is raised.
				if (value != m_calculationMethod)
				{
					m_calculationMethod = value;
					// The id update runs before the change event, so handlers already see the
					// matching OutputCalculationChannelId.
					UpdateOutputCalculationChannelId();
					OnPropertyChanged("CalculationMethod");
				}
			}
		}

		/// <summary>
		/// Keeps OutputCalculationChannelId set only while a calculation method other than None is
		/// chosen and DisplayMethod is Both. Example: with DisplayMethod Both and no id, choosing
		/// any method but None creates a fresh id through Manuscript.CreateChannelId(); switching
		/// DisplayMethod to any other value, or the method back to None, sets it to null. An id
		/// that already exists is kept, so repeated calls do not replace it.
		/// </summary>
		private void UpdateOutputCalculationChannelId()
		{
			if (m_calculationMethod != StatisticsCalculationMethod.None &&
				m_displayMethod == DisplayMethod.Both)
			{
				if (OutputCalculationChannelId == null)
					OutputCalculationChannelId = Manuscript.CreateChannelId();
			}
			else
			{
				OutputCalculationChannelId = null;
			}
		}

		private bool m_calculateStdDev;
		[ManuscriptProperty("Smoothing std.dev. setting", Default = false, DirectsOtherProperties = true)]
		public bool CalculateStdDev
		{
			get { return m_calculateStdDev; }
			set
			{
				if (value != m_calculateStdDev)
				{
					m_calculateStdDev = value;
					// Both ids are created or cleared together, and each is created only if it is
					// null, so an id already loaded or copied is kept when the flag turns on.
					if (m_calculateStdDev)
					{
						// save the two channel ids for upper and lower standard deviation.
						if(UpperStdDevChannelId == null)
							UpperStdDevChannelId = Manuscript.CreateChannelId();
						if (LowerStdDevChannelId == null)
							LowerStdDevChannelId = Manuscript.CreateChannelId();
					}
					else
					{
						// null the upper and lower std dev channel ids.
						UpperStdDevChannelId = null;
						LowerStdDevChannelId = null;
					}
					// The change event is raised only after both ids are in their new state.
					OnPropertyChanged("CalculateStdDev");
				}
			}
		}
	   
		private DisplayMethod m_displayMethod;
		[ManuscriptProperty("Statistics display method", Default = DisplayMethod.Both, DirectsOtherProperties = true)]
		public DisplayMethod DisplayMethod
		{
			get { return m_displayMethod; }
			set
			{
				if (value != m_displayMethod)
				{
					m_displayMethod = value;
					UpdateOutputCalculationChannelId();
					OnPropertyChanged("DisplayMethod");
				}
			}
		}

		/// <summary>
		/// Unlike the three switches above, this value and Percentile drive no channel id.
		/// </summary>
		private double m_confidenceInterval;
		[ManuscriptProperty("Statistics confidence interval", Default = 68.3)]
		public double ConfidenceInterval
		{
			get { return m_confidenceInterval; }
			set { this.UpdateProperty(ref m_confidenceInterval, value); }
		}

		private double m_percentile;
		[ManuscriptProperty("Percentile", Default = 50.0)]
		public double Percentile
		{
			get { return m_percentile; }
			set { this.UpdateProperty(ref m_percentile, value); }
		}

		/// <summary>
		/// These three ids are plain auto-properties that raise no change event; they are set by
		/// the switches above, by ApplyTo and by loading.
		/// </summary>
		[ManuscriptProperty("Channel Id for statistical calculation output.")]
		public string OutputCalculationChannelId { get; set; }

		[ManuscriptProperty("Channel Id for upper std. dev.")]
		public string UpperStdDevChannelId { get; set; }

		[ManuscriptProperty("Channel Id for lower std. dev.")]
		public string LowerStdDevChannelId { get; set; }

		/// <summary>
		/// Hands the store to ManuscriptUtilities.ApplyVariables as a ListChannelBase; nothing
		/// further is done here.
		/// </summary>
		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables, 
            IConverter __converter)
        {
			ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
			// no nested objects in this class.
        }

		/// <summary>
		/// Copies the base settings first, then this class's settings only when target is itself a
		/// StatisticsChannelProperties; any other ListChannelBase gets just the base copy. A null
		/// filter copies everything; otherwise filter is asked with this source and each property
		/// name. The three switches are copied before the ids because their setters may create or
		/// clear ids on target; the later id copies overwrite that result, but only for names the
		/// filter passes.
		/// </summary>
		public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			base.ApplyTo(target, recordFactory, filter);

			var typed = target as StatisticsChannelProperties;
			if (typed == null)
				return;

			if (filter == null || filter(this, "CalculationMethod"))
				typed.CalculationMethod = this.CalculationMethod;
			if (filter == null || filter(this, "CalculateStdDev"))
				typed.CalculateStdDev = this.CalculateStdDev;
			if (filter == null || filter(this, "DisplayMethod"))
				typed.DisplayMethod = this.DisplayMethod;
			if (filter == null || filter(this, "ConfidenceInterval"))
				typed.ConfidenceInterval = this.ConfidenceInterval;
			if (filter == null || filter(this, "Percentile"))
				typed.Percentile = this.Percentile;
			if (filter == null || filter(this, "OutputCalculationChannelId"))
				typed.OutputCalculationChannelId = this.OutputCalculationChannelId;
			if (filter == null || filter(this, "UpperStdDevChannelId"))
				typed.UpperStdDevChannelId = this.UpperStdDevChannelId;
			if (filter == null || filter(this, "LowerStdDevChannelId"))
				typed.LowerStdDevChannelId = this.LowerStdDevChannelId;
		}

		/// <summary>
		/// Loads base settings, then each property in the same order of sources: a stored value is
		/// used as is when it already has the property's type, else converted by __converter; with
		/// no stored value, an IPropertyDefault default is used if this instance offers one, else a
		/// fixed fallback equal to the attribute default (null for the ids). Every value goes
		/// through the public setters, so the switches may create ids here too; the ids are loaded
		/// last and always replace them.
		/// </summary>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

			//
			// CalculationMethod
			//
			{
				object __propObject = __store.GetPropertyObject("CalculationMethod");
				if (__propObject != null)
				{
					// Any other stored form goes through the converter, which decides how it maps
					// to the enum.
					if (__propObject is StatisticsCalculationMethod)
						CalculationMethod = (StatisticsCalculationMethod)__propObject;
					else
						CalculationMethod = __converter.ChangeType<StatisticsCalculationMethod>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("CalculationMethod"))
					{
						var defaultValue = propDefault.GetDefaultValue("CalculationMethod");
						// A null default from IPropertyDefault leaves CalculationMethod unchanged,
						// since a value type cannot take null; the string ids below set null in
						// that case instead.
						if (defaultValue is StatisticsCalculationMethod)
							CalculationMethod = (StatisticsCalculationMethod)defaultValue;
						else if (defaultValue != null)
							CalculationMethod = __converter.ChangeType<StatisticsCalculationMethod>(defaultValue);
					}
					else
					{
						CalculationMethod = StatisticsCalculationMethod.None;
					}
				}
			}			
			
			//
			// CalculateStdDev
			//
			{
				object __propObject = __store.GetPropertyObject("CalculateStdDev");
				if (__propObject != null)
				{
					if (__propObject is bool)
						CalculateStdDev = (bool)__propObject;
					else
						CalculateStdDev = __converter.ChangeType<bool>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("CalculateStdDev"))
					{
						var defaultValue = propDefault.GetDefaultValue("CalculateStdDev");
						if (defaultValue is bool)
							CalculateStdDev = (bool)defaultValue;
						else if (defaultValue != null)
							CalculateStdDev = __converter.ChangeType<bool>(defaultValue);
					}
					else
					{
						CalculateStdDev = false;
					}
				}
			}			
			
			//
			// DisplayMethod
			// 
			
			{
				// While CalculationMethod was being loaded, the old DisplayMethod still decided
				// whether an output id was made; this setter reruns that rule with the loaded
				// value.
				object __propObject = __store.GetPropertyObject("DisplayMethod");
				if (__propObject != null)
				{
					if (__propObject is DisplayMethod)
						this.DisplayMethod = (DisplayMethod)__propObject;
					else
						this.DisplayMethod = __converter.ChangeType<DisplayMethod>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("DisplayMethod"))
					{
						var defaultValue = propDefault.GetDefaultValue("DisplayMethod");
						if (defaultValue is DisplayMethod)
							this.DisplayMethod = (DisplayMethod)defaultValue;
						else if (defaultValue != null)
							this.DisplayMethod = __converter.ChangeType<DisplayMethod>(defaultValue);
					}
					else
					{
						this.DisplayMethod = DisplayMethod.Both;
					}
				}
			}			
			
			//
			// ConfidenceInterval
			//
			{
				object __propObject = __store.GetPropertyObject("ConfidenceInterval");
				if (__propObject != null)
				{
					if (__propObject is double)
						ConfidenceInterval = (double)__propObject;
					else
						ConfidenceInterval = __converter.ChangeType<double>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("ConfidenceInterval"))
					{
						var defaultValue = propDefault.GetDefaultValue("ConfidenceInterval");
						if (defaultValue is double)
							ConfidenceInterval = (double)defaultValue;
						else if (defaultValue != null)
							ConfidenceInterval = __converter.ChangeType<double>(defaultValue);
					}
					else
					{
						ConfidenceInterval = 68.3;
					}
				}
			}			
			
			//
			// Percentile
			//
			{
				object __propObject = __store.GetPropertyObject("Percentile");
				if (__propObject != null)
				{
					if (__propObject is double)
						Percentile = (double)__propObject;
					else
						Percentile = __converter.ChangeType<double>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("Percentile"))
					{
						var defaultValue = propDefault.GetDefaultValue("Percentile");
						if (defaultValue is double)
							Percentile = (double)defaultValue;
						else if (defaultValue != null)
							Percentile = __converter.ChangeType<double>(defaultValue);
					}
					else
					{
						Percentile = 50.0;
					}
				}
			}			
			
			//
			// OutputCalculationChannelId
			//
			
			{
				// Loaded after all three switches, so the stored id, or null when none is stored
				// and no default exists, overwrites whatever the CalculationMethod and
				// DisplayMethod setters produced.
				object __propObject = __store.GetPropertyObject("OutputCalculationChannelId");
				if (__propObject != null)
				{
					string __propString;
					if ((__propString = __propObject as string) != null)
						this.OutputCalculationChannelId = __propString;
					else
						this.OutputCalculationChannelId = __converter.ChangeType<string>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("OutputCalculationChannelId"))
					{
						var defaultValue = propDefault.GetDefaultValue("OutputCalculationChannelId");
						string __defaultString;
						if ((__defaultString = defaultValue as string) != null)
							this.OutputCalculationChannelId = __defaultString;
						else if (defaultValue != null)
							this.OutputCalculationChannelId = __converter.ChangeType<string>(defaultValue);
						else
							this.OutputCalculationChannelId = null;
					}
					else
					{
						this.OutputCalculationChannelId = null;
					}
				}
			}			
			
			//
			// UpperStdDevChannelId
			// 
			
			{
				// Likewise overwrites the id CalculateStdDev may have created; the lower id below
				// follows the same pattern.
				object __propObject = __store.GetPropertyObject("UpperStdDevChannelId");
				if (__propObject != null)
				{
					string __propString;
					if ((__propString = __propObject as string) != null)
						this.UpperStdDevChannelId = __propString;
					else
						this.UpperStdDevChannelId = __converter.ChangeType<string>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("UpperStdDevChannelId"))
					{
						var defaultValue = propDefault.GetDefaultValue("UpperStdDevChannelId");
						string __defaultString;
						if ((__defaultString = defaultValue as string) != null)
							this.UpperStdDevChannelId = __defaultString;
						else if (defaultValue != null)
							this.UpperStdDevChannelId = __converter.ChangeType<string>(defaultValue);
						else
							this.UpperStdDevChannelId = null;
					}
					else
					{
						this.UpperStdDevChannelId = null;
					}
				}
			}			
			
			//
			// LowerStdDevChannelId
			// 
			
			{
				object __propObject = __store.GetPropertyObject("LowerStdDevChannelId");
				if (__propObject != null)
				{
					string __propString;
					if ((__propString = __propObject as string) != null)
						this.LowerStdDevChannelId = __propString;
					else
						this.LowerStdDevChannelId = __converter.ChangeType<string>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("LowerStdDevChannelId"))
					{
						var defaultValue = propDefault.GetDefaultValue("LowerStdDevChannelId");
						string __defaultString;
						if ((__defaultString = defaultValue as string) != null)
							this.LowerStdDevChannelId = __defaultString;
						else if (defaultValue != null)
							this.LowerStdDevChannelId = __converter.ChangeType<string>(defaultValue);
						else
							this.LowerStdDevChannelId = null;
					}
					else
					{
						this.LowerStdDevChannelId = null;
					}
				}
			}			
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
