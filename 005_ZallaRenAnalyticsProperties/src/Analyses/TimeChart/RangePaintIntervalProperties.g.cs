using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public partial class RangePaintIntervalProperties : IGeneratedApplyProperties<RangePaintIntervalProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		static RangePaintIntervalProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<RangePaintIntervalProperties>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(Object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((RangePaintIntervalProperties)target, recordFactory, filter);
		}

		public virtual void ApplyTo(RangePaintIntervalProperties target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			if (filter == null || filter(this, "SortOrder"))
			{
				target.SortOrder = this.SortOrder;
			}
			if (filter == null || filter(this, "Start"))
			{
				target.Start = this.Start;
			}
			if (filter == null || filter(this, "End"))
			{
				target.End = this.End;
			}
			if (filter == null || filter(this, "Color"))
			{
				target.Color = this.Color;
			}
			if (filter == null || filter(this, "UseCustomStyle"))
			{
				target.UseCustomStyle = this.UseCustomStyle;
			}
			if (filter == null || filter(this, "SortOrderSource"))
			{
				target.SortOrderSource = this.SortOrderSource;
			}
			if (filter == null || filter(this, "StartSource"))
			{
				target.StartSource = this.StartSource;
			}
			if (filter == null || filter(this, "EndSource"))
			{
				target.EndSource = this.EndSource;
			}
			if (filter == null || filter(this, "ColorSource"))
			{
				target.ColorSource = this.ColorSource;
			}
			if (filter == null || filter(this, "UseCustomStyleSource"))
			{
				target.UseCustomStyleSource = this.UseCustomStyleSource;
			}

		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			var variableSortOrder = __store.GetProperty<string>("SortOrderSource");
			if (variableSortOrder != null && variableSortOrder.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				DocumentVariable variable;
				if (!__variables.TryGetValue(variableSortOrder, out variable))
				{
					__store.StoreProperty("SortOrderSource", null);
				}
				else
				{
					var value = variable.ValueFromField(typeof(Int32), null);
					if (value != null)
					{
						if (!(value is Int32))
						{
							value = (Int32)__converter.ChangeType(typeof(Int32), value);
						}
						__store.StoreProperty("SortOrder", value);
					}	
				}
			}
			var variableStart = __store.GetProperty<string>("StartSource");
			if (variableStart != null && variableStart.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				DocumentVariable variable;
				if (!__variables.TryGetValue(variableStart, out variable))
				{
					__store.StoreProperty("StartSource", null);
				}
				else
				{
					var value = variable.ValueFromField(typeof(global::ZallaRen.Common.Entities.PointInTime), null);
					if (value != null)
					{
						if (!(value is global::ZallaRen.Common.Entities.PointInTime))
						{
							value = (global::ZallaRen.Common.Entities.PointInTime)__converter.ChangeType(typeof(global::ZallaRen.Common.Entities.PointInTime), value);
						}
						__store.StoreProperty("Start", value);
					}	
				}
			}
			var variableEnd = __store.GetProperty<string>("EndSource");
			if (variableEnd != null && variableEnd.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				DocumentVariable variable;
				if (!__variables.TryGetValue(variableEnd, out variable))
				{
					__store.StoreProperty("EndSource", null);
				}
				else
				{
					var value = variable.ValueFromField(typeof(global::ZallaRen.Common.Entities.PointInTime), null);
					if (value != null)
					{
						if (!(value is global::ZallaRen.Common.Entities.PointInTime))
						{
							value = (global::ZallaRen.Common.Entities.PointInTime)__converter.ChangeType(typeof(global::ZallaRen.Common.Entities.PointInTime), value);
						}
						__store.StoreProperty("End", value);
					}	
				}
			}
			var variableColor = __store.GetProperty<string>("ColorSource");
			if (variableColor != null && variableColor.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				DocumentVariable variable;
				if (!__variables.TryGetValue(variableColor, out variable))
				{
					__store.StoreProperty("ColorSource", null);
				}
				else
				{
					var value = variable.ValueFromField(typeof(System.Windows.Media.Color), null);
					if (value != null)
					{
						if (!(value is System.Windows.Media.Color))
						{
							value = (System.Windows.Media.Color)__converter.ChangeType(typeof(System.Windows.Media.Color), value);
						}
						__store.StoreProperty("Color", value);
					}	
				}
			}
			var variableUseCustomStyle = __store.GetProperty<string>("UseCustomStyleSource");
			if (variableUseCustomStyle != null && variableUseCustomStyle.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				DocumentVariable variable;
				if (!__variables.TryGetValue(variableUseCustomStyle, out variable))
				{
					__store.StoreProperty("UseCustomStyleSource", null);
				}
				else
				{
					var value = variable.ValueFromField(typeof(Boolean), null);
					if (value != null)
					{
						if (!(value is Boolean))
						{
							value = (Boolean)__converter.ChangeType(typeof(Boolean), value);
						}
						__store.StoreProperty("UseCustomStyle", value);
					}	
				}
			}
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			var valueOfSortOrder = __store.GetPropertyObject("SortOrder");
			if (valueOfSortOrder != null)
			{
				if (valueOfSortOrder is Int32 typed_SortOrder)
				{
					this.SortOrder = typed_SortOrder;
				}
				else
				{
					this.SortOrder = __converter.ChangeType<Int32>(valueOfSortOrder);
				}
			}
			else
			{
				if (this is IPropertyDefault __hasdefault && __hasdefault.HasDefaultValue("SortOrder"))
				{
					var defaultSortOrder = __hasdefault.GetDefaultValue("SortOrder");
					if (defaultSortOrder is Int32 __default_SortOrder)
					{
						this.SortOrder = __default_SortOrder;
					}
					else if (defaultSortOrder != null)
					{
						this.SortOrder = __converter.ChangeType<Int32>(defaultSortOrder);
					}
				}
				else
				{
					this.SortOrder = (Int32)__converter.CreateType(typeof(Int32));
				}
			}
			var valueOfStart = __store.GetPropertyObject("Start");
			if (valueOfStart != null)
			{
				if (valueOfStart is global::ZallaRen.Common.Entities.PointInTime typed_Start)
				{
					this.Start = typed_Start;
				}
				else
				{
					this.Start = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(valueOfStart);
				}
			}
			else
			{
				if (this is IPropertyDefault __hasdefault && __hasdefault.HasDefaultValue("Start"))
				{
					var defaultStart = __hasdefault.GetDefaultValue("Start");
					if (defaultStart is global::ZallaRen.Common.Entities.PointInTime __default_Start)
					{
						this.Start = __default_Start;
					}
					else if (defaultStart != null)
					{
						this.Start = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(defaultStart);
					}
					else
					{
						this.Start = null;
					}
				}
				else
				{
					this.Start = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>("");
				}
			}
			var valueOfEnd = __store.GetPropertyObject("End");
			if (valueOfEnd != null)
			{
				if (valueOfEnd is global::ZallaRen.Common.Entities.PointInTime typed_End)
				{
					this.End = typed_End;
				}
				else
				{
					this.End = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(valueOfEnd);
				}
			}
			else
			{
				if (this is IPropertyDefault __hasdefault && __hasdefault.HasDefaultValue("End"))
				{
					var defaultEnd = __hasdefault.GetDefaultValue("End");
					if (defaultEnd is global::ZallaRen.Common.Entities.PointInTime __default_End)
					{
						this.End = __default_End;
					}
					else if (defaultEnd != null)
					{
						this.End = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>(defaultEnd);
					}
					else
					{
						this.End = null;
					}
				}
				else
				{
					this.End = __converter.ChangeType<global::ZallaRen.Common.Entities.PointInTime>("");
				}
			}
			var valueOfColor = __store.GetPropertyObject("Color");
			if (valueOfColor != null)
			{
				if (valueOfColor is System.Windows.Media.Color typed_Color)
				{
					this.Color = typed_Color;
				}
				else
				{
					this.Color = __converter.ChangeType<System.Windows.Media.Color>(valueOfColor);
				}
			}
			else
			{
				if (this is IPropertyDefault __hasdefault && __hasdefault.HasDefaultValue("Color"))
				{
					var defaultColor = __hasdefault.GetDefaultValue("Color");
					if (defaultColor is System.Windows.Media.Color __default_Color)
					{
						this.Color = __default_Color;
					}
					else if (defaultColor != null)
					{
						this.Color = __converter.ChangeType<System.Windows.Media.Color>(defaultColor);
					}
				}
				else
				{
					this.Color = __converter.ChangeType<System.Windows.Media.Color>("White");
				}
			}
			var valueOfUseCustomStyle = __store.GetPropertyObject("UseCustomStyle");
			if (valueOfUseCustomStyle != null)
			{
				if (valueOfUseCustomStyle is Boolean typed_UseCustomStyle)
				{
					this.UseCustomStyle = typed_UseCustomStyle;
				}
				else
				{
					this.UseCustomStyle = __converter.ChangeType<Boolean>(valueOfUseCustomStyle);
				}
			}
			else
			{
				if (this is IPropertyDefault __hasdefault && __hasdefault.HasDefaultValue("UseCustomStyle"))
				{
					var defaultUseCustomStyle = __hasdefault.GetDefaultValue("UseCustomStyle");
					if (defaultUseCustomStyle is Boolean __default_UseCustomStyle)
					{
						this.UseCustomStyle = __default_UseCustomStyle;
					}
					else if (defaultUseCustomStyle != null)
					{
						this.UseCustomStyle = __converter.ChangeType<Boolean>(defaultUseCustomStyle);
					}
				}
				else
				{
					this.UseCustomStyle = true;
				}
			}
			var valueOfSortOrderSource = __store.GetPropertyObject("SortOrderSource");
			if (valueOfSortOrderSource != null)
			{
				if (valueOfSortOrderSource is string typed_SortOrderSource)
				{
					this.SortOrderSource = typed_SortOrderSource;
				}
				else
				{
					this.SortOrderSource = __converter.ChangeType<string>(valueOfSortOrderSource);
				}
			}
			else
			{
				this.SortOrderSource = null;
			}
			var valueOfStartSource = __store.GetPropertyObject("StartSource");
			if (valueOfStartSource != null)
			{
				if (valueOfStartSource is string typed_StartSource)
				{
					this.StartSource = typed_StartSource;
				}
				else
				{
					this.StartSource = __converter.ChangeType<string>(valueOfStartSource);
				}
			}
			else
			{
				this.StartSource = null;
			}
			var valueOfEndSource = __store.GetPropertyObject("EndSource");
			if (valueOfEndSource != null)
			{
				if (valueOfEndSource is string typed_EndSource)
				{
					this.EndSource = typed_EndSource;
				}
				else
				{
					this.EndSource = __converter.ChangeType<string>(valueOfEndSource);
				}
			}
			else
			{
				this.EndSource = null;
			}
			var valueOfColorSource = __store.GetPropertyObject("ColorSource");
			if (valueOfColorSource != null)
			{
				if (valueOfColorSource is string typed_ColorSource)
				{
					this.ColorSource = typed_ColorSource;
				}
				else
				{
					this.ColorSource = __converter.ChangeType<string>(valueOfColorSource);
				}
			}
			else
			{
				this.ColorSource = null;
			}
			var valueOfUseCustomStyleSource = __store.GetPropertyObject("UseCustomStyleSource");
			if (valueOfUseCustomStyleSource != null)
			{
				if (valueOfUseCustomStyleSource is string typed_UseCustomStyleSource)
				{
					this.UseCustomStyleSource = typed_UseCustomStyleSource;
				}
				else
				{
					this.UseCustomStyleSource = __converter.ChangeType<string>(valueOfUseCustomStyleSource);
				}
			}
			else
			{
				this.UseCustomStyleSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

}
