/*
 * Copies and loads the four grid-placement integers of BentoBoxProperties: Row, Column, RowSpan
 * and ColumnSpan. ApplyTo pushes them onto another instance, and an optional predicate can veto
 * each one by name. LoadRecordFromStoreGenerated pulls each one from a ManuscriptPropertiesBase
 * store in a fixed order. After all four are set, it notifies IManuscriptPropertiesState if this
 * instance implements it. The callback that the static constructor registers for document
 * variables has an empty body.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	public partial class BentoBoxProperties : IGeneratedApplyProperties<BentoBoxProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
        /// <summary>
        /// Runs once, before the type is first used. The registered ApplyVariablesGenerated body is
        /// empty, so document variables leave an instance unchanged.
        /// </summary>
        static BentoBoxProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BentoBoxProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// If target is not a BentoBoxProperties, the cast throws InvalidCastException. A null
        /// target passes the cast and is rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
        {
            ApplyTo((BentoBoxProperties)target, recordFactory, filter);
        }

        /// <summary>Applies properties to target instance.</summary>
        public virtual void ApplyTo(BentoBoxProperties target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
        {
			if (target is null) throw new ArgumentNullException(nameof(target));

			// The filter receives this source instance and the property name; if it returns false,
			// the target keeps its own value. A null filter copies all four values. Id is never
			// copied here.
			if (filter is null || filter.Invoke(this, "Row")) target.Row = this.Row;
			if (filter is null || filter.Invoke(this, "Column")) target.Column = this.Column;
			if (filter is null || filter.Invoke(this, "RowSpan")) target.RowSpan = this.RowSpan;
			if (filter is null || filter.Invoke(this, "ColumnSpan")) target.ColumnSpan = this.ColumnSpan;
		}
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory? __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>Sets current properties values from manuscript's stored properties.</summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory? __factory)
        {
			{
				// Precedence for each property is: the stored value, then a default from
				// IPropertyDefault, then a value built by the converter.
				var value = __store.GetPropertyObject("Row");
				if (value is not null)
				{
					// A boxed int is assigned directly. Any other non-null value goes through
					// __converter.ChangeType<int>.
					if (value is int __converted__Row) { Row = __converted__Row; } else { Row = __converter.ChangeType<int>(value); }
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue("Row"))
				{
					var defaultValue = __default.GetDefaultValue("Row");
					// If HasDefaultValue is true but GetDefaultValue returns null, Row keeps its
					// current value, for example the field initializer.
					if (defaultValue is int __converted__defaultValue__Row) { Row = __converted__defaultValue__Row; }
					else if (defaultValue is not null) Row = __converter.ChangeType<int>(defaultValue);
				}
				else
				{
					// The unboxing cast throws if CreateType returns null or anything other than a
					// boxed int.
					Row =  (int)__converter.CreateType(typeof(int));
				}
			}
			{
				var value = __store.GetPropertyObject("Column");
				if (value is not null)
				{
					// Column follows the same stored, then default, then created order as Row.
					if (value is int __converted__Column) { Column = __converted__Column; } else { Column = __converter.ChangeType<int>(value); }
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue("Column"))
				{
					var defaultValue = __default.GetDefaultValue("Column");
					if (defaultValue is int __converted__defaultValue__Column) { Column = __converted__defaultValue__Column; }
					else if (defaultValue is not null) Column = __converter.ChangeType<int>(defaultValue);
				}
				else
				{
					Column =  (int)__converter.CreateType(typeof(int));
				}
			}
			{
				var value = __store.GetPropertyObject("RowSpan");
				if (value is not null)
				{
					// RowSpan is read under the key "RowSpan". If neither a stored value nor a
					// default exists, its initializer value of 1 is replaced by whatever
					// CreateType yields.
					if (value is int __converted__RowSpan) { RowSpan = __converted__RowSpan; } else { RowSpan = __converter.ChangeType<int>(value); }
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue("RowSpan"))
				{
					var defaultValue = __default.GetDefaultValue("RowSpan");
					if (defaultValue is int __converted__defaultValue__RowSpan) { RowSpan = __converted__defaultValue__RowSpan; }
					else if (defaultValue is not null) RowSpan = __converter.ChangeType<int>(defaultValue);
				}
				else
				{
					RowSpan =  (int)__converter.CreateType(typeof(int));
				}
			}
			{
				var value = __store.GetPropertyObject("ColumnSpan");
				if (value is not null)
				{
					// ColumnSpan is the last property loaded, before the state notification that
					// follows it.
					if (value is int __converted__ColumnSpan) { ColumnSpan = __converted__ColumnSpan; } else { ColumnSpan = __converter.ChangeType<int>(value); }
				}
				else if (this is IPropertyDefault __default && __default.HasDefaultValue("ColumnSpan"))
				{
					var defaultValue = __default.GetDefaultValue("ColumnSpan");
					if (defaultValue is int __converted__defaultValue__ColumnSpan) { ColumnSpan = __converted__defaultValue__ColumnSpan; }
					else if (defaultValue is not null) ColumnSpan = __converter.ChangeType<int>(defaultValue);
				}
				else
				{
					ColumnSpan =  (int)__converter.CreateType(typeof(int));
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
