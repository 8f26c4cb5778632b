/*
 * Top-level principal-component settings: three switches plus the nested Models collection, which
 * holds each model and its input series. ApplyTo copies the switches the filter allows and then
 * applies Models recursively, creating the target's Models if it has none. Loading reads each
 * switch from the store. If a switch is missing, it first uses an IPropertyDefault value when this
 * object offers one, and otherwise a fixed default. It then loads Models through its own
 * channel-properties store and finally calls DoneSettingPropertiesFromSet when the object
 * implements IManuscriptPropertiesState. The registered variable hook visits only the nested
 * Models entry.
 */
#pragma warning disable CS0108
namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
	using global::ZallaRen.Common.Extensions;

	public partial class PrincipalComponentProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentProperties>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Do not include series used in calculation in the output", Default = true)]
		public bool NoUsedSeriesPassThrough
		{
			get
			{
				return m_noUsedSeriesPassThrough;
			}
			set
			{
				this.UpdateProperty(ref m_noUsedSeriesPassThrough, value);
			}
		}
		/// <summary>
		/// Starts true, the same value the attribute names and loading falls back to.
		/// </summary>
		bool m_noUsedSeriesPassThrough = true;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Include new series automatically", Default = true)]
		public bool IncludeNewSeriesAutomatically
		{
			get
			{
				return m_includeNewSeriesAutomatically;
			}
			set
			{
				this.UpdateProperty(ref m_includeNewSeriesAutomatically, value);
			}
		}
		bool m_includeNewSeriesAutomatically = true;

		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Is legacy", Default = false)]
		public bool IsLegacy
		{
			get
			{
				return m_isLegacy;
			}
			set
			{
				this.UpdateProperty(ref m_isLegacy, value);
			}
		}
		/// <summary>
		/// Starts false, the same as the attribute default and the load fallback.
		/// </summary>
		bool m_isLegacy = false;
		static PrincipalComponentProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentProperties>(ApplyVariablesGenerated);
		}

		void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter)
		{
			this.ApplyTo((PrincipalComponentProperties)target, recordFactory, filter);
		}

		public virtual void ApplyTo(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentProperties target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, global::System.Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new global::System.ArgumentNullException("target");
			}
			// Each switch is offered to the filter by name; a null filter copies all of them.
			if (filter == null || filter(this, "NoUsedSeriesPassThrough"))
			{
				target.NoUsedSeriesPassThrough = this.NoUsedSeriesPassThrough;
			}
			if (filter == null || filter(this, "IncludeNewSeriesAutomatically"))
			{
				target.IncludeNewSeriesAutomatically = this.IncludeNewSeriesAutomatically;
			}
			if (filter == null || filter(this, "IsLegacy"))
			{
				target.IsLegacy = this.IsLegacy;
			}
			// Models is handled last. A null source Models throws ArgumentException, and the
			// target's Models is created when missing before ApplyProperties2 copies the nested
			// list.
			if (filter == null || filter(this, "Models"))
			{
				var sourceNested = this.Models;
				if (sourceNested == null)
				{
					throw new global::System.ArgumentException("Nested property 'Models' in source must not be null.");
				}
				var targetNested = target.Models;
				if (targetNested == null)
				{
					// The factory gets the type, the name Models and the source collection; a null
					// result falls back to a parameterless instance from Activator.
					targetNested = (ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels), "Models", sourceNested) ?? System.Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels>();
					target.Models = targetNested;
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
			}
			return;
		}

		static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			// Document variables are applied to the nested Models store as
			// PrincipalComponentModels and the result is stored back under Models; the three
			// switches are not handled by this hook.
			if (__store.TryGetNestedProperty("Models", out var __nestedProperty))
			{
				__nestedProperty.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels), __variables, __converter);
				__store.StoreProperty("Models", __nestedProperty.ManuscriptPropertyStore);
			}
		}

		void ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			// Lookup order for each switch: the stored value, then a default from IPropertyDefault
			// if this object implements it and reports one, then the hard-coded default. Example:
			// with no stored IsLegacy and no IPropertyDefault, the result is false.
			var __propertyObject_NoUsedSeriesPassThrough = __store.GetPropertyObject("NoUsedSeriesPassThrough");
			if (__propertyObject_NoUsedSeriesPassThrough != null)
			{
				if (__propertyObject_NoUsedSeriesPassThrough is bool __directCastValue_NoUsedSeriesPassThrough)
				{
					this.NoUsedSeriesPassThrough = __directCastValue_NoUsedSeriesPassThrough;
				}
				else
				{
					this.NoUsedSeriesPassThrough = __converter.ChangeType<bool>(__propertyObject_NoUsedSeriesPassThrough);
				}
			}
			else if (this is IPropertyDefault _hasPropertyDefault1 && _hasPropertyDefault1.HasDefaultValue("NoUsedSeriesPassThrough"))
			{
				// A default of the exact type is used directly, another non-null default is
				// converted, and a null default leaves the property unchanged.
				var defaultValue = _hasPropertyDefault1.GetDefaultValue("NoUsedSeriesPassThrough");
				if (defaultValue is bool __directCastValue_NoUsedSeriesPassThrough)
				{
					NoUsedSeriesPassThrough = __directCastValue_NoUsedSeriesPassThrough;
				}
				else if (defaultValue != null)
				{
					this.NoUsedSeriesPassThrough = __converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				NoUsedSeriesPassThrough = true;
			}
			var __propertyObject_IncludeNewSeriesAutomatically = __store.GetPropertyObject("IncludeNewSeriesAutomatically");
			if (__propertyObject_IncludeNewSeriesAutomatically != null)
			{
				if (__propertyObject_IncludeNewSeriesAutomatically is bool __directCastValue_IncludeNewSeriesAutomatically)
				{
					this.IncludeNewSeriesAutomatically = __directCastValue_IncludeNewSeriesAutomatically;
				}
				else
				{
					this.IncludeNewSeriesAutomatically = __converter.ChangeType<bool>(__propertyObject_IncludeNewSeriesAutomatically);
				}
			}
			else if (this is IPropertyDefault _hasPropertyDefault2 && _hasPropertyDefault2.HasDefaultValue("IncludeNewSeriesAutomatically"))
			{
				var defaultValue = _hasPropertyDefault2.GetDefaultValue("IncludeNewSeriesAutomatically");
				if (defaultValue is bool __directCastValue_IncludeNewSeriesAutomatically)
				{
					IncludeNewSeriesAutomatically = __directCastValue_IncludeNewSeriesAutomatically;
				}
				else if (defaultValue != null)
				{
					this.IncludeNewSeriesAutomatically = __converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				IncludeNewSeriesAutomatically = true;
			}
			var __propertyObject_IsLegacy = __store.GetPropertyObject("IsLegacy");
			if (__propertyObject_IsLegacy != null)
			{
				if (__propertyObject_IsLegacy is bool __directCastValue_IsLegacy)
				{
					this.IsLegacy = __directCastValue_IsLegacy;
				}
				else
				{
					this.IsLegacy = __converter.ChangeType<bool>(__propertyObject_IsLegacy);
				}
			}
			else if (this is IPropertyDefault _hasPropertyDefault3 && _hasPropertyDefault3.HasDefaultValue("IsLegacy"))
			{
				var defaultValue = _hasPropertyDefault3.GetDefaultValue("IsLegacy");
				if (defaultValue is bool __directCastValue_IsLegacy)
				{
					IsLegacy = __directCastValue_IsLegacy;
				}
				else if (defaultValue != null)
				{
					this.IsLegacy = __converter.ChangeType<bool>(defaultValue);
				}
			}
			else
			{
				IsLegacy = false;
			}
			// A missing or non-tree Models entry loads as an empty tree, so loading into the
			// existing Models still runs, against an empty store.
			var __nestedBlobProperty = __store.GetPropertyObject("Models") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			var __nestedObject = this.Models;
			if (__nestedObject != null)
			{
				var __nestedObjectStore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Models", __nestedBlobProperty ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				__nestedObjectStore.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels>(__nestedObject, __converter, __factory);
			}
			else
			{
				var __nestedObjectStore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Models", __nestedBlobProperty ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				// Without a current Models collection, the factory may supply one; if it returns
				// null, Models stays null.
				var __newRecord = (ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels), "Models", __nestedObjectStore);
				if (__newRecord != null)
				{
					__nestedObjectStore.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModels>(__newRecord, __converter, __factory);
					this.Models = __newRecord;
				}
			}
			(this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
#pragma warning restore CS0108
