/*
 * Copies and loads the five scalar settings that locate a format-rule target. ApplyTo copies each
 * setting onto another instance when the filter allows its name. The static constructor registers
 * ApplyVariablesGenerated, whose body is empty, so document variables change nothing here.
 * LoadRecordFromStoreGenerated sets every setting from the store, falling back to a declared
 * default and then to null or false, so no value survives from before the load. After all settings
 * are assigned it signals DoneSettingPropertiesFromSet when the instance implements
 * IManuscriptPropertiesState.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules
{
	public partial class TargetProperties : IGeneratedApplyProperties<TargetProperties>, IGeneratedLoadRecord
	{
		/// <inheritdoc/>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((TargetProperties)target, recordFactory, filter);
		}

		/// <inheritdoc/>
		public virtual void ApplyTo(TargetProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			// A null target is rejected before any filter call or assignment, so nothing is partly
			// copied.
			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			// Each setting is filtered on its own name, so a filter can copy, for example, only
			// GraphId and Include.
			if (filter == null || filter(this, "ColumnId"))
			{
				// ColumnId, GroupId and GraphId are plain auto-properties, whereas Include and
				// SourceSeriesId are set through UpdateProperty.
				target.ColumnId = this.ColumnId;
			}
			if (filter == null || filter(this, "GroupId"))
			{
				target.GroupId = this.GroupId;
			}
			if (filter == null || filter(this, "GraphId"))
			{
				target.GraphId = this.GraphId;
			}
			if (filter == null || filter(this, "Include"))
			{
				target.Include = this.Include;
			}
			if (filter == null || filter(this, "SourceSeriesId"))
			{
				target.SourceSeriesId = this.SourceSeriesId;
			}
		}

		static TargetProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<TargetProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Registered like every generated type, but the empty body leaves the target's settings
		/// unchanged.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, Analyses.DocumentVariable> __variables, IConverter __converter)
		{
		}

		/// <inheritdoc/>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>Load record from store</summary>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Each string setting follows three steps: a stored string is used as is, any other
			// stored object goes through the converter, and only a missing value falls through to
			// defaults.
			var __ColumnIdPropertyObject = __store.GetPropertyObject("ColumnId");
			if (__ColumnIdPropertyObject != null)
			{
				if (__ColumnIdPropertyObject is string __ColumnIdProperty)
				{
					this.ColumnId = __ColumnIdProperty;
				}
				else
				{
					this.ColumnId = __converter.ChangeType<string>(__ColumnIdPropertyObject);
				}
			}
			else if (this is IPropertyDefault __ColumnIdPropertyDefault && __ColumnIdPropertyDefault.HasDefaultValue("ColumnId"))
			{
				var __ColumnIdDefaultValue = __ColumnIdPropertyDefault.GetDefaultValue("ColumnId");
				if (__ColumnIdDefaultValue is string __ColumnIdDefaultValueAsString)
				{
					this.ColumnId = __ColumnIdDefaultValueAsString;
				}
				else if (__ColumnIdDefaultValue != null)
				{
					this.ColumnId = __converter.ChangeType<string>(__ColumnIdDefaultValue);
				}
				else
				{
					this.ColumnId = null;
				}
			}
			else
			{
				// With no stored value and no default the setting becomes null, so a load always
				// overwrites the previous value.
				this.ColumnId = null;
			}
			var __GroupIdPropertyObject = __store.GetPropertyObject("GroupId");
			if (__GroupIdPropertyObject != null)
			{
				if (__GroupIdPropertyObject is string __GroupIdProperty)
				{
					this.GroupId = __GroupIdProperty;
				}
				else
				{
					this.GroupId = __converter.ChangeType<string>(__GroupIdPropertyObject);
				}
			}
			else if (this is IPropertyDefault __GroupIdPropertyDefault && __GroupIdPropertyDefault.HasDefaultValue("GroupId"))
			{
				var __GroupIdDefaultValue = __GroupIdPropertyDefault.GetDefaultValue("GroupId");
				if (__GroupIdDefaultValue is string __GroupIdDefaultValueAsString)
				{
					this.GroupId = __GroupIdDefaultValueAsString;
				}
				else if (__GroupIdDefaultValue != null)
				{
					this.GroupId = __converter.ChangeType<string>(__GroupIdDefaultValue);
				}
				else
				{
					this.GroupId = null;
				}
			}
			else
			{
				this.GroupId = null;
			}
			var __GraphIdPropertyObject = __store.GetPropertyObject("GraphId");
			if (__GraphIdPropertyObject != null)
			{
				if (__GraphIdPropertyObject is string __GraphIdProperty)
				{
					this.GraphId = __GraphIdProperty;
				}
				else
				{
					this.GraphId = __converter.ChangeType<string>(__GraphIdPropertyObject);
				}
			}
			else if (this is IPropertyDefault __GraphIdPropertyDefault && __GraphIdPropertyDefault.HasDefaultValue("GraphId"))
			{
				var __GraphIdDefaultValue = __GraphIdPropertyDefault.GetDefaultValue("GraphId");
				if (__GraphIdDefaultValue is string __GraphIdDefaultValueAsString)
				{
					this.GraphId = __GraphIdDefaultValueAsString;
				}
				else if (__GraphIdDefaultValue != null)
				{
					this.GraphId = __converter.ChangeType<string>(__GraphIdDefaultValue);
				}
				else
				{
					this.GraphId = null;
				}
			}
			else
			{
				this.GraphId = null;
			}
			// Include is read the same way, but as a bool: a stored bool is taken directly and
			// anything else is converted with ChangeType<bool>.
			var __IncludePropertyObject = __store.GetPropertyObject("Include");
			if (__IncludePropertyObject != null)
			{
				if (__IncludePropertyObject is bool __IncludeProperty)
				{
					this.Include = __IncludeProperty;
				}
				else
				{
					this.Include = __converter.ChangeType<bool>(__IncludePropertyObject);
				}
			}
			else if (this is IPropertyDefault __IncludePropertyDefault && __IncludePropertyDefault.HasDefaultValue("Include"))
			{
				var __IncludeDefaultValue = __IncludePropertyDefault.GetDefaultValue("Include");
				// Unlike the string settings, a null default has no branch here, so Include then
				// keeps its current value.
				if (__IncludeDefaultValue is bool __IncludeDefaultValueAsbool)
				{
					this.Include = __IncludeDefaultValueAsbool;
				}
				else if (__IncludeDefaultValue != null)
				{
					this.Include = __converter.ChangeType<bool>(__IncludeDefaultValue);
				}
			}
			else
			{
				// With nothing stored and no default, Include becomes false, the same as the
				// Default = false on its attribute.
				this.Include = false;
			}
			// SourceSeriesId goes through UpdateProperty, so each assignment below passes through
			// its change handling.
			var __SourceSeriesIdPropertyObject = __store.GetPropertyObject("SourceSeriesId");
			if (__SourceSeriesIdPropertyObject != null)
			{
				if (__SourceSeriesIdPropertyObject is string __SourceSeriesIdProperty)
				{
					this.SourceSeriesId = __SourceSeriesIdProperty;
				}
				else
				{
					this.SourceSeriesId = __converter.ChangeType<string>(__SourceSeriesIdPropertyObject);
				}
			}
			else if (this is IPropertyDefault __SourceSeriesIdPropertyDefault && __SourceSeriesIdPropertyDefault.HasDefaultValue("SourceSeriesId"))
			{
				var __SourceSeriesIdDefaultValue = __SourceSeriesIdPropertyDefault.GetDefaultValue("SourceSeriesId");
				if (__SourceSeriesIdDefaultValue is string __SourceSeriesIdDefaultValueAsString)
				{
					this.SourceSeriesId = __SourceSeriesIdDefaultValueAsString;
				}
				else if (__SourceSeriesIdDefaultValue != null)
				{
					this.SourceSeriesId = __converter.ChangeType<string>(__SourceSeriesIdDefaultValue);
				}
				else
				{
					this.SourceSeriesId = null;
				}
			}
			else
			{
				// This is the last setting assigned, so all five are set before the state object
				// is notified.
				this.SourceSeriesId = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
