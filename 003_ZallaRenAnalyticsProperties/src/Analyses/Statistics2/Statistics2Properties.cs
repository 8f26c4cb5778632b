/*
 * Holds the settings of a statistics2 analysis: one flag and a nested collection of method
 * settings. ApplyTo copies the flag and then the collection, creating a target collection through
 * the record factory when the target has none. ApplyVariablesGenerated applies variables inside
 * the nested Methods store and writes it back. LoadRecordFromStoreGenerated loads the flag, then
 * loads the Methods store into the existing collection or into one the factory makes.
 */
using System;
using ZallaRen.Common;
using System.Collections.Generic;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Statistics2
{
	public class Statistics2Properties : PropertyChangedBase,
		IGeneratedApplyProperties<Statistics2Properties>,
		IGeneratedApplyProperties,
		IGeneratedLoadRecord
	{
		/// <summary>
		/// Backing field for UseDefaultChannelIdForAutoMethod.
		/// </summary>
		private bool m_canSetDefault = false;

		static Statistics2Properties()
		{
			ManuscriptUtilities.RegisterApplyVariables<Statistics2Properties>(ApplyVariablesGenerated);
		}

		[ManuscriptProperty("Use default channel id for auto list method.",
			Default = false)]
		public bool UseDefaultChannelIdForAutoMethod
		{
			get { return m_canSetDefault; }
			set { UpdateProperty(ref m_canSetDefault, value); }
		}

		/// <summary>
		/// Starts as an empty collection, so ApplyTo and loading normally work on an existing
		/// instance; the public setter can still make it null.
		/// </summary>
		[ManuscriptNestedProperty]
		public StatisticsMethodPropertiesCollection Methods { get; set; }
			= new StatisticsMethodPropertiesCollection();

		#region IGeneratedApplyProperties Members

		/// <summary>
		/// Direct cast: a target of another type throws InvalidCastException.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			this.ApplyTo((Statistics2Properties)target, recordFactory, filter);
		}

		#endregion


		public virtual void ApplyTo(Statistics2Properties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException("target");

			if (filter == null || filter(this, "UseDefaultChannelIdForAutoMethod"))
				target.UseDefaultChannelIdForAutoMethod = this.UseDefaultChannelIdForAutoMethod;

			// A null source collection throws ArgumentException. A null target collection is first
			// made by recordFactory.Create with the source as argument, falling back to a new
			// empty collection if the factory returns null. The same filter is then handed down to
			// ApplyProperties2 for the nested copy.
			if (filter == null || filter(this, "Methods"))
			{
				var source = this.Methods;
				if (source == null)
					throw new ArgumentException("Nested property 'Methods' in source must not be null.");

				var targetNested = target.Methods;
				if (targetNested == null)
				{
					targetNested =
						(StatisticsMethodPropertiesCollection)recordFactory.Create(typeof(StatisticsMethodPropertiesCollection), "Methods", source);

					if (targetNested == null)
						targetNested = new StatisticsMethodPropertiesCollection();

					target.Methods = targetNested;
				}

				ManuscriptUtilities.ApplyProperties2(source, targetNested, recordFactory, filter);
			}
		}


		private static void ApplyVariablesGenerated(
			ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, DocumentVariable> __variables,
            IConverter __converter)
        {
			ManuscriptPropertiesBase nested;
			// Acts only when the store holds a nested Methods entry; after variables are applied
			// to it as a StatisticsMethodPropertiesCollection, its resulting property store is
			// written back under the same key so the parent store carries the result.
			if (__store.TryGetNestedProperty("Methods", out nested))
			{
				nested.ApplyVariables(typeof(StatisticsMethodPropertiesCollection), __variables, __converter);
				__store.StoreProperty("Methods", nested.ManuscriptPropertyStore);
			}
		}

		#region IGeneratedLoadRecord Members

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		#endregion

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			//
			// UseDefaultChannelIdForAutoMethod
			// 
			
			{
				object __propObject = __store.GetPropertyObject("UseDefaultChannelIdForAutoMethod");
				if (__propObject != null)
				{
					if (__propObject is bool)
						this.UseDefaultChannelIdForAutoMethod = (bool)__propObject;
					else
						this.UseDefaultChannelIdForAutoMethod = __converter.ChangeType<bool>(__propObject);

				}
				else
				{
					var propDefault = this as IPropertyDefault;

					if (propDefault != null &&
						propDefault.HasDefaultValue("UseDefaultChannelIdForAutoMethod"))
					{
						var defaultValue = propDefault.GetDefaultValue("UseDefaultChannelIdForAutoMethod");
						if (defaultValue is bool)
							this.UseDefaultChannelIdForAutoMethod = (bool)defaultValue;
						else if (defaultValue != null)
							this.UseDefaultChannelIdForAutoMethod = __converter.ChangeType<bool>(defaultValue);
					}
					else
					{
						this.UseDefaultChannelIdForAutoMethod = false;
					}
				}
			}			
			
			// Methods !!! Nested property.
			{
				// A missing entry, or one that is not an ImmutableSearchTree<string, object>,
				// yields null here and is replaced by the empty tree below, so the collection then
				// loads from an empty store.
				var __storeNested = __store.GetPropertyObject("Methods") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
				var __source = this.Methods;
				// An existing collection is loaded in place rather than replaced.
				if (__source != null)
				{
					var __storeChild = new AnalysisChannelProperties("Methods",  __storeNested ?? ImmutableSearchTree<string, object>.Empty);

					// use an actual value for this method.
					__storeChild.LoadRecord(__source, __converter, __factory);
				}
				else
				{
					// create a new record via the LoadRecord mechanism - that's how we construct all records.
					var __storeChild = new AnalysisChannelProperties("Methods",  __storeNested ?? ImmutableSearchTree<string, object>.Empty);
					// The factory receives the wrapped store; if it returns null, Methods stays
					// null. The new collection is loaded before it is assigned, so Methods is only
					// set once loading has finished.
					var ____source = (StatisticsMethodPropertiesCollection)__factory.Create(typeof(StatisticsMethodPropertiesCollection), "Methods", __storeChild);
					if (____source != null)
					{
						__storeChild.LoadRecord(____source, __converter, __factory);
						this.Methods = ____source;
					}
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
		
	}
}
