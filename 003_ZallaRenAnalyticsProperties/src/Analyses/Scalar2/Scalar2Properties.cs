/*
 * Holds the settings of a scalar2 analysis: three scalar values (OutputType, ScalarAnalysisName,
 * ShowStrict), each paired with a string source that can bind it to a document variable, plus
 * three getter-only nested objects. ApplyVariablesGenerated, registered by the static constructor,
 * edits the raw property store: it recurses into each nested sub-store, then replaces a scalar's
 * stored value when its source names a known variable. LoadRecordFromStoreGenerated reads the
 * store into the object, so substituted values reach the properties only when the load runs after
 * the variable step. ApplyTo copies one instance onto another, descending into nested objects
 * through ManuscriptUtilities.ApplyProperties2.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
	/// <summary>
	/// Properties for scalar2 analysis
	/// </summary>
	[ManuscriptGenerator]
	[CLSCompliant(false)]
	public class Scalar2Properties : PropertyChangedBase, IGeneratedApplyProperties<Scalar2Properties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>
		/// Starts with the same value as the attribute Default and the load fallback, so a fresh
		/// instance and one loaded without a stored value or IPropertyDefault default agree.
		/// </summary>
		private string m_scalarAnalysisName = "cross sampling";
		/// <summary>
		/// Holds default(Scalar2OutputType) until a load sets it; the load's fallback is
		/// PerCalculation.
		/// </summary>
		private Scalar2OutputType m_outputType;
		private string m_outputTypeSource;
		private string m_scalarAnalysisNameSource;
		private string m_showStrictSource;
		/// <summary>
		/// Starts true, matching the attribute Default and the load fallback.
		/// </summary>
		private bool m_showStrict = true;

		/// <summary>
		/// How to generate output
		/// </summary>
		[ManuscriptProperty("How to generate output", Default = Scalar2OutputType.PerCalculation)]
		public Scalar2OutputType OutputType
		{
			get { return m_outputType; }
			set { this.UpdateProperty(ref m_outputType, value); }
		}

		/// <summary>
		/// Source for variable/computed properties stored in the manuscript properties store
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "OutputType" })]
		public string OutputTypeSource
		{
			get { return m_outputTypeSource; }
			// A value beginning with the prefix Variable\ is looked up in the document variables
			// by ApplyVariablesGenerated and, when found, overwrites the stored OutputType; any
			// other text is left alone.
			set { this.SetProperty(ref m_outputTypeSource, value); }
		}

		/// <summary>
		/// Name of the scalar analysis
		/// </summary>
		[ManuscriptProperty("Scalar analysis name", Default = "cross sampling")]
		public string ScalarAnalysisName
		{
			get { return m_scalarAnalysisName; }
			set { this.UpdateProperty(ref m_scalarAnalysisName, value); }
		}

		/// <summary>
		/// Source for variable/computed properties stored in the manuscript properties store
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ScalarAnalysisName" })]
		public string ScalarAnalysisNameSource
		{
			get { return m_scalarAnalysisNameSource; }
			set { this.SetProperty(ref m_scalarAnalysisNameSource, value); }
		}

		/// <summary>
		/// ApplyTo copies this flag, but LoadRecordFromStoreGenerated never reads it from the
		/// store.
		/// </summary>
		[PresentationProperty]
		public bool NeedsSaveAll { get; set; }

		/// <summary>
		/// Source for variable/computed properties stored in the manuscript properties store
		/// </summary>
		[ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "ShowStrict" })]
		public string ShowStrictSource
		{
			get { return m_showStrictSource; }
			set { this.SetProperty(ref m_showStrictSource, value); }
		}

		/// <summary>
		/// Whether strict mode is shown
		/// </summary>
		[ManuscriptProperty("", Default = true)]
		public bool ShowStrict
		{
			get { return m_showStrict; }
			set { this.UpdateProperty(ref m_showStrict, value); }
		}

		/// <summary>
		/// Operations
		/// </summary>
		[ManuscriptNestedProperty]
		public ScalarOperations Operations { get; } = new ScalarOperations();

		/// <summary>
		/// Getter-only nested members: ApplyTo and the load both fill the existing instances rather
		/// than replacing them.
		/// </summary>
		[ManuscriptNestedProperty]
		public NestedItems<Scalar2TableProperties> TableProperties { get; } = new NestedItems<Scalar2TableProperties>();

		[ManuscriptNestedProperty]
		public ScalarTitleComponents TitleComponents { get; } = new ScalarTitleComponents();

		/// <summary>
		/// Runs once for the type before its first use, registering ApplyVariablesGenerated with
		/// ManuscriptUtilities for Scalar2Properties.
		/// </summary>
		static Scalar2Properties()
		{
			ManuscriptUtilities.RegisterApplyVariables<Scalar2Properties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Untyped entry point; a target of another type makes the cast throw, and a null target is
		/// rejected by ApplyTo.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((Scalar2Properties) target, recordFactory, filter);
		}

		/// <summary>
		/// Copies the three scalars, NeedsSaveAll and the three sources, then the nested objects.
		/// The filter is asked with this object and each name, for example (this, "Operations"),
		/// and the same filter is passed down to ApplyProperties2 for the nested members.
		/// </summary>
		public virtual void ApplyTo(Scalar2Properties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			// Do property "OutputType"
			if (filter is null || filter.Invoke(this, nameof(OutputType)))
			{
				target.OutputType = this.OutputType;
			}

			// Do property "ScalarAnalysisName"
			if (filter is null || filter.Invoke(this, nameof(ScalarAnalysisName)))
			{
				target.ScalarAnalysisName = this.ScalarAnalysisName;
			}

			// Do property "NeedsSaveAll"
			if (filter is null || filter.Invoke(this, nameof(NeedsSaveAll)))
			{
				target.NeedsSaveAll = this.NeedsSaveAll;
			}

			// Do property "ShowStrict"
			if (filter is null || filter.Invoke(this, nameof(ShowStrict)))
			{
				target.ShowStrict = this.ShowStrict;
			}

			// Do property "OutputTypeSource"
			if (filter is null || filter.Invoke(this, nameof(OutputTypeSource)))
			{
				target.OutputTypeSource = this.OutputTypeSource;
			}

			// Do property "ScalarAnalysisNameSource"
			if (filter is null || filter.Invoke(this, nameof(ScalarAnalysisNameSource)))
			{
				target.ScalarAnalysisNameSource = this.ScalarAnalysisNameSource;
			}

			// Do property "ShowStrictSource"
			if (filter is null || filter.Invoke(this, nameof(ShowStrictSource)))
			{
				target.ShowStrictSource = this.ShowStrictSource;
			}

			// Do nested property "Operations"
			if (filter is null || filter.Invoke(this, nameof(Operations)))
			{
				// Nested members have no setter, so a missing instance on either side cannot be
				// replaced and raises ArgumentException instead.
				var Operations_source = this.Operations;
				if (Operations_source == null) 
					throw new ArgumentException("Nested property 'Operations' in source must not be null.");

				var Operations_target = target.Operations;
				if (Operations_target == null) 
					throw new ArgumentException("Nested target property 'Operations' must not be null because it does not have a setter.");

				ManuscriptUtilities.ApplyProperties2(Operations_source, Operations_target, recordFactory, filter);
			}

			// Do nested property "TableProperties"
			if (filter is null || filter.Invoke(this, nameof(TableProperties)))
			{
				var TableProperties_source = this.TableProperties;
				if (TableProperties_source == null) 
					throw new ArgumentException("Nested property 'TableProperties' in source must not be null.");

				var TableProperties_target = target.TableProperties;
				if (TableProperties_target == null) 
					throw new ArgumentException("Nested target property 'TableProperties' must not be null because it does not have a setter.");

				ManuscriptUtilities.ApplyProperties2(TableProperties_source, TableProperties_target, recordFactory, filter);
			}

			// Do nested property "TitleComponents"
			if (filter is null || filter.Invoke(this, nameof(TitleComponents)))
			{
				var TitleComponents_source = this.TitleComponents;
				if (TitleComponents_source == null) 
					throw new ArgumentException("Nested property 'TitleComponents' in source must not be null.");

				var TitleComponents_target = target.TitleComponents;
				if (TitleComponents_target == null) 
					throw new ArgumentException("Nested target property 'TitleComponents' must not be null because it does not have a setter.");

				ManuscriptUtilities.ApplyProperties2(TitleComponents_source, TitleComponents_target, recordFactory, filter);
			}
		}

		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store, 
			IReadOnlyDictionary<string, DocumentVariable> __variables, 
			IConverter __converter)
		{
			// Each nested sub-store found gets its own variable pass for its declared type, and
			// the result is written back under the same key with StoreProperty; a nested member
			// absent from the store is skipped.
			ManuscriptPropertiesBase Operations_propStore;

			if (__store.TryGetNestedProperty("Operations", out Operations_propStore))
			{
				Operations_propStore.ApplyVariables(
					typeof(ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarOperations), 
					__variables, 
					__converter);

				__store.StoreProperty("Operations", Operations_propStore.ManuscriptPropertyStore);
			}

			if (__store.TryGetNestedProperty("TableProperties", out ManuscriptPropertiesBase TableProperties_propStore))
			{
				TableProperties_propStore.ApplyVariables(
					typeof(ZallaRen.AnalyticsProperties.NestedItems<ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2TableProperties>), 
					__variables, 
					__converter);

				__store.StoreProperty("TableProperties", TableProperties_propStore.ManuscriptPropertyStore);
			}

			if (__store.TryGetNestedProperty("TitleComponents", out ManuscriptPropertiesBase TitleComponents_propStore))
			{
				TitleComponents_propStore.ApplyVariables(
					typeof(ZallaRen.AnalyticsProperties.Analyses.Scalar.ScalarTitleComponents), 
					__variables, 
					__converter);

				__store.StoreProperty("TitleComponents", TitleComponents_propStore.ManuscriptPropertyStore);
			}
    
			// Only values starting with the ordinal prefix Variable\ count as variable references,
			// and the full source string is the dictionary key, so Variable\Mode looks up exactly
			// that key.
			string OutputTypeSource_source;
			OutputTypeSource_source = __store.GetProperty<string>("OutputTypeSource", null);

			if (OutputTypeSource_source != null && OutputTypeSource_source.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				if (!__variables.TryGetValue(OutputTypeSource_source, out DocumentVariable variable))
				{
					// An unknown variable clears the source in the store, so later loads treat the
					// property as unbound; the stored OutputType is left as it was.
					__store.StoreProperty("OutputTypeSource", null);
				}
				else
				{
					object value;
					// ValueFromField is asked for the target type; a non-null result that is not
					// yet a Scalar2OutputType goes through the converter before replacing the
					// stored OutputType, and a null result changes nothing.
					value = variable.ValueFromField(typeof(ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType), null);
       
					if (value != null)
					{
						if (!(value is ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType))
						{
							value = __converter.ChangeType(typeof(ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType), value);
						}

						// The key written is OutputType, not OutputTypeSource; the source string
						// itself stays in the store.
						__store.StoreProperty("OutputType", value);
					}
				}
			}
    
			string ScalarAnalysisNameSource_source;
			ScalarAnalysisNameSource_source = __store.GetProperty<string>("ScalarAnalysisNameSource", null);

			if (ScalarAnalysisNameSource_source != null && ScalarAnalysisNameSource_source.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				// As with OutputTypeSource, a missing variable clears ScalarAnalysisNameSource and
				// leaves ScalarAnalysisName unchanged.
				if (!__variables.TryGetValue(ScalarAnalysisNameSource_source, out DocumentVariable variable))
				{
					__store.StoreProperty("ScalarAnalysisNameSource", null);
				}
				else
				{
					object value;
					// Same pattern for ScalarAnalysisName, with string as the target type.
					value = variable.ValueFromField(typeof(System.String), null);
       
					if (value != null)
					{
						if (!(value is System.String))
						{
							value = __converter.ChangeType(typeof(System.String), value);
						}

						__store.StoreProperty("ScalarAnalysisName", value);
					}
				}
			}
    
			string ShowStrictSource_source;
			ShowStrictSource_source = __store.GetProperty<string>("ShowStrictSource", null);

			// Unlike the two blocks above, a missing variable here is handled with an early return
			// rather than an else branch; the effect is the same.
			if (ShowStrictSource_source != null && ShowStrictSource_source.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				if (!__variables.TryGetValue(ShowStrictSource_source, out DocumentVariable variable))
				{
					__store.StoreProperty("ShowStrictSource", null);
					// The return ends the method; as this is the last step, no later work is
					// skipped.
					return;
				}

				object value;
				value = variable.ValueFromField(typeof(System.Boolean), null);
    
				if (value != null)
				{
					if (!(value is System.Boolean))
					{
						value = __converter.ChangeType(typeof(System.Boolean), value);
					}

					// Example: a variable yielding the string "false" is not a bool, so it is
					// converted before being stored as ShowStrict.
					__store.StoreProperty("ShowStrict", value);
				}
			}

		}

		void IGeneratedLoadRecord.LoadRecordFromStore(
			ManuscriptPropertiesBase __store, 
			IConverter __converter, 
			IRecordFactory __factory)
		{
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// Loads scalars first, then nested objects, then sources, and signals
		/// IManuscriptPropertiesState last when implemented. Each scalar follows the stored value,
		/// then IPropertyDefault default, then fixed fallback order; the sources have no default
		/// step and become null when absent.
		/// </summary>
		protected virtual void LoadRecordFromStoreGenerated(
			ManuscriptPropertiesBase __store, 
			IConverter __converter, 
			IRecordFactory __factory)
		{
			object propValue;
			ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType OutputType_value;

			propValue = __store.GetPropertyObject("OutputType");

			if (propValue != null)
			{
				// A stored value of the exact enum type is assigned directly; anything else, such
				// as a stored name string, goes through the converter.
				if (propValue is ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType)
				{
					OutputType_value = (ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType) propValue;
					this.OutputType = OutputType_value;
				}
				else
				{
					this.OutputType = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef0 && 
				propDef0.HasDefaultValue("OutputType"))
			{
				object defaultValue;
				defaultValue = propDef0.GetDefaultValue("OutputType");
    
				// A null registered default matches neither branch, leaving OutputType as it was.
				if (defaultValue is ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType)
				{
					ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType defVal = (ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType) defaultValue;
					this.OutputType = defVal;
				}
				else if (defaultValue != null)
				{
					this.OutputType = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType>(defaultValue);
				}
			}
			else
			{
				// The fallback equals the attribute Default.
				this.OutputType = ZallaRen.AnalyticsProperties.Analyses.Scalar2.Scalar2OutputType.PerCalculation;
			}

			string ScalarAnalysisName_value;

			propValue = __store.GetPropertyObject("ScalarAnalysisName");

			if (propValue != null)
			{
				ScalarAnalysisName_value = propValue as string;

				if (ScalarAnalysisName_value != null)
				{
					this.ScalarAnalysisName = ScalarAnalysisName_value;
				}
				else
				{
					this.ScalarAnalysisName = __converter.ChangeType<string>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef1 && 
				propDef1.HasDefaultValue("ScalarAnalysisName"))
			{
				object defaultValue;
				defaultValue = propDef1.GetDefaultValue("ScalarAnalysisName");
    
				string defVal = defaultValue as string;

				if (defVal != null)
				{
					this.ScalarAnalysisName = defVal;
				}
				else if (defaultValue != null)
				{
					this.ScalarAnalysisName = __converter.ChangeType<string>(defaultValue);
                }
				else
				{
					// Unlike OutputType and ShowStrict, a null registered default is applied here
					// and clears the name.
					this.ScalarAnalysisName = null;
				}
			}
			else
			{
				// The fallback matches the field initializer and the attribute Default.
				this.ScalarAnalysisName = "cross sampling";
			}

			bool ShowStrict_value;

			propValue = __store.GetPropertyObject("ShowStrict");

			if (propValue != null)
			{
				// Example: a stored string "true" is not a bool and is handed to the converter; a
				// boxed true is assigned directly.
				if (propValue is bool)
				{
					ShowStrict_value = (bool) propValue;
					this.ShowStrict = ShowStrict_value;
				}
				else
				{
					this.ShowStrict = __converter.ChangeType<bool>(propValue);
				}
			}
			else if (this is IPropertyDefault propDef12 && 
				propDef12.HasDefaultValue("ShowStrict"))
			{
				object defaultValue;
				defaultValue = propDef12.GetDefaultValue("ShowStrict");
    
				if (defaultValue is bool)
				{
					bool defVal = (bool) defaultValue;
					this.ShowStrict = defVal;
				}
				else if (defaultValue != null)
				{
					this.ShowStrict = __converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				// Matches the attribute default of true, which the field also starts with.
				this.ShowStrict = true;
			}

			// The nested entry is used only when it is an ImmutableSearchTree; a missing or
			// differently typed entry yields null here.
			ImmutableSearchTree<string, object> Operations_sub = __store.GetPropertyObject("Operations") as ImmutableSearchTree<string, object>;

			var Operations_value = this.Operations;
			if(Operations_value != null)
			{
				// A missing entry is replaced by ImmutableSearchTree.Empty so LoadRecord still
				// runs on the nested object.
				var Operations_substore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Operations", Operations_sub ?? ImmutableSearchTree<string, object>.Empty);
				Operations_substore.LoadRecord(Operations_value, __converter, __factory);
			}

			ImmutableSearchTree<string, object> TableProperties_sub = __store.GetPropertyObject("TableProperties") as ImmutableSearchTree<string, object>;

			var TableProperties_value = this.TableProperties;
			if(TableProperties_value != null)
			{
				var TableProperties_substore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("TableProperties", TableProperties_sub ?? ImmutableSearchTree<string, object>.Empty);
				TableProperties_substore.LoadRecord(TableProperties_value, __converter, __factory);
			}

			ImmutableSearchTree<string, object> TitleComponents_sub = __store.GetPropertyObject("TitleComponents") as ImmutableSearchTree<string, object>;

			var TitleComponents_value = this.TitleComponents;
			if(TitleComponents_value != null)
			{
				var TitleComponents_substore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("TitleComponents", TitleComponents_sub ?? ImmutableSearchTree<string, object>.Empty);
				TitleComponents_substore.LoadRecord(TitleComponents_value, __converter, __factory);
			}

			// Source strings are loaded after the values they bind; a non-string stored object is
			// converted, and an absent one clears the source.
			object OutputTypeSource_value = __store.GetPropertyObject("OutputTypeSource");

			string OutputTypeSource_pxval;
			if (OutputTypeSource_value != null)
			{
				OutputTypeSource_pxval = OutputTypeSource_value as string;

				if (OutputTypeSource_pxval != null)
				{
					this.OutputTypeSource = OutputTypeSource_pxval;
				}
				else
				{
					this.OutputTypeSource = __converter.ChangeType<string>(OutputTypeSource_value);
				}
			}
			else
			{
				// No IPropertyDefault step for sources: absent means unbound.
				this.OutputTypeSource = null;
			}

			object ScalarAnalysisNameSource_value = __store.GetPropertyObject("ScalarAnalysisNameSource");

			string ScalarAnalysisNameSource_pxval;
			if (ScalarAnalysisNameSource_value != null)
			{
				ScalarAnalysisNameSource_pxval = ScalarAnalysisNameSource_value as string;

				if (ScalarAnalysisNameSource_pxval != null)
				{
					this.ScalarAnalysisNameSource = ScalarAnalysisNameSource_pxval;
				}
				else
				{
					this.ScalarAnalysisNameSource = __converter.ChangeType<string>(ScalarAnalysisNameSource_value);
				}
			}
			else
			{
				this.ScalarAnalysisNameSource = null;
			}

			object ShowStrictSource_value = __store.GetPropertyObject("ShowStrictSource");

			if (ShowStrictSource_value != null)
			{
				// Same handling as the other sources, written with a type pattern instead of an
				// as-cast.
				if (ShowStrictSource_value is string ShowStrictSource_pxval)
				{
					this.ShowStrictSource = ShowStrictSource_pxval;
				}
				else
				{
					this.ShowStrictSource = __converter.ChangeType<string>(ShowStrictSource_value);
				}
			}
			else
			{
				this.ShowStrictSource = null;
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
