/*
 * Adds five on/off switches to the border settings inherited from BorderTemplateProperties, each
 * false unless set. The static constructor registers a variable-application hook for this type,
 * and that hook hands the work to ManuscriptUtilities using the base template type. ApplyTo copies
 * the inherited settings first and then these switches, but only when the target is itself a
 * BorderProperties, with an optional filter deciding property by property.
 * LoadRecordFromStoreGenerated lets the base class load first, then reads each switch from the
 * store, falling back to a reported default or false, and finally signals that setting is done.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Common {

	[global::ZallaRen.AnalyticsProperties.ManuscriptGenerator]
	[CLSCompliant(false)]
	public class BorderProperties : global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderTemplateProperties {

		#region Property implementations

		private bool m_useCustomBackgroundColor;
		/// <summary>
		/// Each switch pairs a backing field with a setter that goes through UpdateProperty under
		/// the property's name, the same string ApplyTo passes to the filter and the loader uses as
		/// the store key.
		/// </summary>
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Use custom background color", Default = false, IsPinning = true)]
		public bool UseCustomBackgroundColor {
			get => m_useCustomBackgroundColor; 
			set => UpdateProperty(ref m_useCustomBackgroundColor, value, nameof(UseCustomBackgroundColor));
		}

		private bool m_useCustomBorderColor;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Use custom border color", Default = false, IsPinning = true)]
		public bool UseCustomBorderColor {
			get => m_useCustomBorderColor; 
			set => UpdateProperty(ref m_useCustomBorderColor, value, nameof(UseCustomBorderColor));
		}

		private bool m_useCustomMargin;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Use custom margin", Default = false, IsPinning = true)]
		public bool UseCustomMargin {
			get => m_useCustomMargin; 
			set => UpdateProperty(ref m_useCustomMargin, value, nameof(UseCustomMargin));
		}

		private bool m_useCustomBorderWidth;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Use custom border width", Default = false, IsPinning = true)]
		public bool UseCustomBorderWidth {
			get => m_useCustomBorderWidth; 
			set => UpdateProperty(ref m_useCustomBorderWidth, value, nameof(UseCustomBorderWidth));
		}

		private bool m_useCustomBorderRounding;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Use custom border rounding", Default = false, IsPinning = true)]
		public bool UseCustomBorderRounding {
			get => m_useCustomBorderRounding; 
			set => UpdateProperty(ref m_useCustomBorderRounding, value, nameof(UseCustomBorderRounding));
		}

		#endregion

		#pragma warning restore 1591
		public BorderProperties() {
		}

		/// <summary>
		/// A static constructor runs once before the type is first used, so the hook is registered
		/// before any instance can have variables applied.
		/// </summary>
		static BorderProperties() {
			ManuscriptUtilities.RegisterApplyVariables<BorderProperties>(ApplyVariablesGenerated);
		}

		public override void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderTemplateProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
			if (target== null) throw new ArgumentNullException(nameof(target));
			// The base copy runs first, so inherited template settings are copied even when the
			// target is only a BorderTemplateProperties.
			base.ApplyTo(target, recordFactory, filter);			
			// Targets that are not BorderProperties stop here and keep their own switch values.
			if (!(target is global::ZallaRen.AnalyticsProperties.Analyses.Common.BorderProperties typedTarget)) return;
			
			// The filter receives this source object and the property name, and returning false
			// leaves that switch on the target as it was. A null filter copies all five.
			if (filter == null || filter(this,"UseCustomBackgroundColor"))
				typedTarget.UseCustomBackgroundColor = UseCustomBackgroundColor;
			if (filter == null || filter(this,"UseCustomBorderColor"))
				typedTarget.UseCustomBorderColor = UseCustomBorderColor;
			if (filter == null || filter(this,"UseCustomMargin"))
				typedTarget.UseCustomMargin = UseCustomMargin;
			if (filter == null || filter(this,"UseCustomBorderWidth"))
				typedTarget.UseCustomBorderWidth = UseCustomBorderWidth;
			if (filter == null || filter(this,"UseCustomBorderRounding"))
				typedTarget.UseCustomBorderRounding = UseCustomBorderRounding;
		}

		/// <summary>
		/// No switch is resolved from a variable here; the call passes
		/// typeof(BorderTemplateProperties), so resolution follows the base template's properties.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, IConverter __converter) {
			ManuscriptUtilities.ApplyVariables(typeof(BorderTemplateProperties), __store, __variables, __converter);
		}
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// Inherited properties load before these switches.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			{
				// A stored bool is used as is, and any other non-null value, such as a string, is
				// handed to the converter. A missing (null) entry moves on to the default
				// branches.
				var value = __store.GetPropertyObject("UseCustomBackgroundColor");
				if (value != null) {
					if (value is bool l) {
						UseCustomBackgroundColor = l;
					} else {
						UseCustomBackgroundColor = __converter.ChangeType<bool>(value);
					}
				
				} else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("UseCustomBackgroundColor")) {
					var defaultValue = pdef.GetDefaultValue("UseCustomBackgroundColor");
					if (defaultValue is bool d) {
						UseCustomBackgroundColor = d;
					} else if (defaultValue!= null) {
						UseCustomBackgroundColor = __converter.ChangeType<bool>(defaultValue);
					}
				} else {
					// With neither a stored value nor a reported default, the switch is reset to
					// false, matching Default = false in its attribute.
					UseCustomBackgroundColor = false;
				}
			}
			{
				// Same three-way rule for the border color switch: stored value, then reported
				// default, then false.
				var value = __store.GetPropertyObject("UseCustomBorderColor");
				if (value != null) {
					if (value is bool l) {
						UseCustomBorderColor = l;
					} else {
						UseCustomBorderColor = __converter.ChangeType<bool>(value);
					}
				
				} else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("UseCustomBorderColor")) {
					var defaultValue = pdef.GetDefaultValue("UseCustomBorderColor");
					if (defaultValue is bool d) {
						UseCustomBorderColor = d;
					} else if (defaultValue!= null) {
						UseCustomBorderColor = __converter.ChangeType<bool>(defaultValue);
					}
				} else {
					UseCustomBorderColor = false;
				}
			}
			{
				// Same rule for the margin switch.
				var value = __store.GetPropertyObject("UseCustomMargin");
				if (value != null) {
					if (value is bool l) {
						UseCustomMargin = l;
					} else {
						UseCustomMargin = __converter.ChangeType<bool>(value);
					}
				
				} else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("UseCustomMargin")) {
					var defaultValue = pdef.GetDefaultValue("UseCustomMargin");
					if (defaultValue is bool d) {
						UseCustomMargin = d;
					} else if (defaultValue!= null) {
						UseCustomMargin = __converter.ChangeType<bool>(defaultValue);
					}
				} else {
					UseCustomMargin = false;
				}
			}
			{
				// Same rule for the border width switch.
				var value = __store.GetPropertyObject("UseCustomBorderWidth");
				if (value != null) {
					if (value is bool l) {
						UseCustomBorderWidth = l;
					} else {
						UseCustomBorderWidth = __converter.ChangeType<bool>(value);
					}
				
				} else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("UseCustomBorderWidth")) {
					var defaultValue = pdef.GetDefaultValue("UseCustomBorderWidth");
					if (defaultValue is bool d) {
						UseCustomBorderWidth = d;
					} else if (defaultValue!= null) {
						UseCustomBorderWidth = __converter.ChangeType<bool>(defaultValue);
					}
				} else {
					UseCustomBorderWidth = false;
				}
			}
			{
				// Same rule for the border rounding switch. This is the last one loaded before the
				// completion signal below.
				var value = __store.GetPropertyObject("UseCustomBorderRounding");
				if (value != null) {
					if (value is bool l) {
						UseCustomBorderRounding = l;
					} else {
						UseCustomBorderRounding = __converter.ChangeType<bool>(value);
					}
				
				} else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pdef && pdef.HasDefaultValue("UseCustomBorderRounding")) {
					var defaultValue = pdef.GetDefaultValue("UseCustomBorderRounding");
					if (defaultValue is bool d) {
						UseCustomBorderRounding = d;
					} else if (defaultValue!= null) {
						UseCustomBorderRounding = __converter.ChangeType<bool>(defaultValue);
					}
				} else {
					UseCustomBorderRounding = false;
				}
			}
			(this as global::ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
#pragma warning restore 1591
