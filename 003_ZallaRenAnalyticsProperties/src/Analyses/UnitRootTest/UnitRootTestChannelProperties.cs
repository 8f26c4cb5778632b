/*
 * Holds the per-channel settings of a unit root test: a test method, a differential calculation
 * method, the deterministic variables, and a start and end lag. ApplyTo copies these to another
 * list channel after the base class has copied its own. Loading reads each value from the store,
 * then falls back to a default from IPropertyDefault, then to a fixed value equal to the Default
 * in its attribute. Applying document variables is left entirely to ListChannelBase.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.UnitRootTest
{
	/// <summary>
	/// This class holds properties <see cref="Method"/> and <see cref="IncludeInEquation"/> for the analysis channel.
	/// </summary>
	public class UnitRootTestChannelProperties
		: ListChannelBase
	{
		/// <summary>
		/// Registers the variable hook under this type once, before the first instance is created
		/// or a static member is used.
		/// </summary>
		static UnitRootTestChannelProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.UnitRootTest.UnitRootTestChannelProperties>(ApplyVariablesGenerated);
		}
		
		/// <summary>
		/// The backing fields hold the CLR defaults until a load runs, for example 0 for both lags.
		/// The attribute defaults 1 and 4 are only put in place by LoadRecordFromStoreGenerated.
		/// </summary>
		private UnitRootTestMethod m_method;
		private DifferentialCalculationMethod m_differentialMethod;
		private AdditionalMetric m_includeInEquation;
		private int m_startLag;
		private int m_endLag;

		[ManuscriptProperty("Unit root test method", Default = UnitRootTestMethod.None)]
		public UnitRootTestMethod Method
		{
			get { return m_method; }
			set { this.UpdateProperty(ref m_method, value, nameof(Method)); }
		}

		[ManuscriptProperty("The differential calculation method", Default = DifferentialCalculationMethod.None)]
		public DifferentialCalculationMethod DifferentialMethod
		{
			get { return m_differentialMethod; }
			set { this.UpdateProperty(ref m_differentialMethod, value, nameof(DifferentialMethod)); }
		}

		[ManuscriptProperty("Deterministic variables", Default = AdditionalMetric.None)]
		public AdditionalMetric IncludeInEquation
		{
			get { return m_includeInEquation; }
			set { this.UpdateProperty(ref m_includeInEquation, value, nameof(IncludeInEquation)); }
		}

		/// <summary>
		/// This Default of 1 must match the fallback assigned in LoadRecordFromStoreGenerated,
		/// which does not read the attribute.
		/// </summary>
		[ManuscriptProperty("The start lag", Default = 1)]
		public int StartLag
		{
			get { return m_startLag; }
			set { this.UpdateProperty(ref m_startLag, value, nameof(StartLag)); }
		}

		/// <summary>
		/// This Default of 4 must match the fallback assigned in LoadRecordFromStoreGenerated,
		/// which does not read the attribute.
		/// </summary>
		[ManuscriptProperty("The end lag", Default = 4)]
		public int EndLag
		{
			get { return m_endLag; }
			set { this.UpdateProperty(ref m_endLag, value, nameof(EndLag)); }
		}

		#region Generated code

		/// <summary>
		/// Applies all generated and non-generated property values from this instance to other instance of the same type.
		/// </summary>
		/// <param name="target">The instance of target types.</param>
		/// <param name="recordFactory">Factory used to create and manage channel items.</param>
		/// <param name="filter">A filter function to control which properties are applied. If not defined all properties are applied.</param>
		public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null) { throw new ArgumentNullException(nameof(target)); }
			// The base class copies its properties first, and they are copied even when the type
			// check below fails.
			base.ApplyTo(target, recordFactory, filter);

			// A target of another ListChannelBase subtype stops here with no error. For example, a
			// TransposeChannelProperties target receives only the base properties.
			if (!(target is global::ZallaRen.AnalyticsProperties.Analyses.UnitRootTest.UnitRootTestChannelProperties t)) { return; }

			// Apply nested channel properties.
			if (filter == null || filter(this, "Method"))
			{
				// Each value is copied only when the filter is null or returns true for this
				// source and the property name. For example, a filter that accepts only "StartLag"
				// and "EndLag" copies the two lags and leaves the target's three methods
				// unchanged.
				t.Method = Method;
			}

			if (filter == null || filter(this, "DifferentialMethod"))
			{
				t.DifferentialMethod = DifferentialMethod;
			}

			if (filter == null || filter(this, "IncludeInEquation"))
			{
				t.IncludeInEquation = IncludeInEquation;
			}

			if (filter == null || filter(this, "StartLag"))
			{
				t.StartLag = StartLag;
			}

			if (filter == null || filter(this, "EndLag"))
			{
				t.EndLag = EndLag;
			}
		}

		/// <summary>
		/// Passes ListChannelBase as the type, so variables are applied to the base channel
		/// properties only. This method does nothing with the five properties declared in this
		/// class.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
		}

		#endregion

		#region Load State

		/// <summary>
		/// This generated method loads the channel record from the storage emtpy slate.
		/// </summary>
		/// <param name="__store"></param>
		/// <param name="__converter"></param>
		/// <param name="__factory"></param>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Base properties load first. The five values below are then set on top of them, and
			// the completion signal at the end comes after both.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// Channel record properties.
			var __value_Method = __store.GetPropertyObject("Method");
			// Stored value path: a value already of the enum type is used directly, and anything
			// else, such as a string, is converted through the converter.
			if (__value_Method != null)
			{
				if (__value_Method is UnitRootTestMethod __typed_value_Method)
				{
					Method = __typed_value_Method;
				}
				else
				{
					Method = __converter.ChangeType<UnitRootTestMethod>(__value_Method);
				}
			}
			else if (this is IPropertyDefault __default_Method && __default_Method.HasDefaultValue("Method"))
			{
				 // A null default object matches neither branch below, so Method keeps whatever
				 // value it had before this load.
				 var __defaultObject_Method = __default_Method.GetDefaultValue("Method");
				if (__defaultObject_Method is UnitRootTestMethod __typed_value_defType_Method)
				{
					Method = __typed_value_defType_Method;
				}
				else if (__defaultObject_Method != null)
				{
					Method = __converter.ChangeType<UnitRootTestMethod>(__defaultObject_Method);
				}
			}
			else
			{
				// Final fallback, equal to the attribute Default. With an empty store and no
				// IPropertyDefault, the load ends with Method, DifferentialMethod and
				// IncludeInEquation at None, StartLag at 1 and EndLag at 4.
				Method = UnitRootTestMethod.None;
			}
			// Channel record properties.
			var __value_DifferentialMethod = __store.GetPropertyObject("DifferentialMethod");
			if (__value_DifferentialMethod != null)
			{
				if (__value_DifferentialMethod is DifferentialCalculationMethod __typed_value_DifferentialMethod)
				{
					DifferentialMethod = __typed_value_DifferentialMethod;
				}
				else
				{
					DifferentialMethod = __converter.ChangeType<DifferentialCalculationMethod>(__value_DifferentialMethod);
				}
			}
			else if (this is IPropertyDefault __default_DifferentialMethod && __default_DifferentialMethod.HasDefaultValue("DifferentialMethod"))
			{
				 var __defaultObject_DifferentialMethod = __default_DifferentialMethod.GetDefaultValue("DifferentialMethod");
				if (__defaultObject_DifferentialMethod is DifferentialCalculationMethod __typed_value_defType_DifferentialMethod)
				{
					DifferentialMethod = __typed_value_defType_DifferentialMethod;
				}
				else if (__defaultObject_DifferentialMethod != null)
				{
					DifferentialMethod = __converter.ChangeType<DifferentialCalculationMethod>(__defaultObject_DifferentialMethod);
				}
			}
			else
			{
				DifferentialMethod = DifferentialCalculationMethod.None;
			}
			// Channel record properties.
			var __value_IncludeInEquation = __store.GetPropertyObject("IncludeInEquation");
			if (__value_IncludeInEquation != null)
			{
				if (__value_IncludeInEquation is AdditionalMetric __typed_value_IncludeInEquation)
				{
					IncludeInEquation = __typed_value_IncludeInEquation;
				}
				else
				{
					IncludeInEquation = __converter.ChangeType<AdditionalMetric>(__value_IncludeInEquation);
				}
			}
			else if (this is IPropertyDefault __default_IncludeInEquation && __default_IncludeInEquation.HasDefaultValue("IncludeInEquation"))
			{
				 var __defaultObject_IncludeInEquation = __default_IncludeInEquation.GetDefaultValue("IncludeInEquation");
				if (__defaultObject_IncludeInEquation is AdditionalMetric __typed_value_defType_IncludeInEquation)
				{
					IncludeInEquation = __typed_value_defType_IncludeInEquation;
				}
				else if (__defaultObject_IncludeInEquation != null)
				{
					IncludeInEquation = __converter.ChangeType<AdditionalMetric>(__defaultObject_IncludeInEquation);
				}
			}
			else
			{
				IncludeInEquation = AdditionalMetric.None;
			}
			// Channel record properties.
			var __value_StartLag = __store.GetPropertyObject("StartLag");
			if (__value_StartLag != null)
			{
				// For example, a stored boxed long 2 fails the Int32 test and goes through
				// ChangeType<Int32>, while a boxed int 2 is assigned directly.
				if (__value_StartLag is Int32 __typed_value_StartLag)
				{
					StartLag = __typed_value_StartLag;
				}
				else
				{
					StartLag = __converter.ChangeType<global::System.Int32>(__value_StartLag);
				}
			}
			else if (this is IPropertyDefault __default_StartLag && __default_StartLag.HasDefaultValue("StartLag"))
			{
				 var __defaultObject_StartLag = __default_StartLag.GetDefaultValue("StartLag");
				if (__defaultObject_StartLag is Int32 __typed_value_defType_StartLag)
				{
					StartLag = __typed_value_defType_StartLag;
				}
				else if (__defaultObject_StartLag != null)
				{
					StartLag = __converter.ChangeType<global::System.Int32>(__defaultObject_StartLag);
				}
			}
			else
			{
				// The fallback 1 mirrors the attribute Default on StartLag.
				StartLag = 1;
			}
			// Channel record properties.
			var __value_EndLag = __store.GetPropertyObject("EndLag");
			if (__value_EndLag != null)
			{
				if (__value_EndLag is Int32 __typed_value_EndLag)
				{
					EndLag = __typed_value_EndLag;
				}
				else
				{
					EndLag = __converter.ChangeType<global::System.Int32>(__value_EndLag);
				}
			}
			else if (this is IPropertyDefault __default_EndLag && __default_EndLag.HasDefaultValue("EndLag"))
			{
				 var __defaultObject_EndLag = __default_EndLag.GetDefaultValue("EndLag");
				if (__defaultObject_EndLag is Int32 __typed_value_defType_EndLag)
				{
					EndLag = __typed_value_defType_EndLag;
				}
				else if (__defaultObject_EndLag != null)
				{
					EndLag = __converter.ChangeType<global::System.Int32>(__defaultObject_EndLag);
				}
			}
			else
			{
				// The fallback 4 mirrors the attribute Default on EndLag; a change to either value
				// must be made in both places.
				EndLag = 4;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion

	}
}
