/*
 * Describes one principal-component model as a set of scalar settings plus a nested Series list,
 * and moves them between model objects and the manuscript store. ApplyTo copies each setting the
 * filter allows and then applies Series recursively, creating a target Series when one is missing.
 * LoadRecordFromStoreGenerated reads each setting from the store with a fixed fallback, then loads
 * Series through a separate channel-properties store. The variable hook touches only the nested
 * Series entry, and the IDataErrorInfo members validate the component count.
 */
#pragma warning disable CS0108
namespace ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent
{
	using global::System;
	using global::System.Collections.Generic;
	using global::ZallaRen.AnalyticsProperties;
	using global::ZallaRen.Common.Extensions;

	public sealed partial class PrincipalComponentModel : global::ZallaRen.AnalyticsProperties.ChannelIdPropertiesBase, global::System.ComponentModel.IDataErrorInfo, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel>, global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("The model type.", Default = global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModelType.Default)]
		public global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModelType ModelType
		{
			get
			{
				return m_modelType;
			}
			set
			{
				this.UpdateProperty(ref m_modelType, value);
			}
		}
		/// <summary>
		/// A new instance starts at Simple, while the attribute and the load fallback name Default.
		/// </summary>
		global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModelType m_modelType = global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModelType.Simple;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("The component direction", Default = global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.ComponentDirection.Greatest)]
		public global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.ComponentDirection ComponentDirection
		{
			get
			{
				return m_componentDirection;
			}
			set
			{
				this.UpdateProperty(ref m_componentDirection, value);
			}
		}
		/// <summary>
		/// Left at the enum's zero value on construction; loading without a stored value sets
		/// Greatest.
		/// </summary>
		global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.ComponentDirection m_componentDirection;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Number of components", Default = 3)]
		public int NumberOfComponent
		{
			get
			{
				return m_numberOfComponent;
			}
			set
			{
				this.UpdateProperty(ref m_numberOfComponent, value);
			}
		}

		/// <summary>
		/// Values below 1 are reported by the indexer but not blocked by the setter.
		/// </summary>
		int m_numberOfComponent = 3;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Output series description", Default = null)]
		public string OutputSeriesDescription
		{
			get
			{
				return m_outputSeriesDescription;
			}
			set
			{
				this.UpdateProperty(ref m_outputSeriesDescription, value);
			}
		}

		string m_outputSeriesDescription;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("Using correlation", Default = true)]
		public bool UsingCorrelation
		{
			get
			{
				return m_usingCorrelation;
			}
			set
			{
				this.UpdateProperty(ref m_usingCorrelation, value);
			}
		}
		bool m_usingCorrelation = true;
		[global::ZallaRen.AnalyticsProperties.ManuscriptProperty("The model name", Default = "Model 1")]
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				this.UpdateProperty(ref m_name, value);
			}
		}
		string m_name = "Model 1";
		/// <summary>
		/// Plain auto-property outside the manuscript: neither ApplyTo nor loading touches it.
		/// </summary>
		public bool IsNew { get; set; }
		/// <summary>
		/// Object-level IDataErrorInfo error; it is always empty, so only per-property messages are
		/// reported.
		/// </summary>
		public string Error
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Per-property IDataErrorInfo check that validates only NumberOfComponent. For example, 0
		/// returns the message and 3 returns an empty string; any other column name returns empty.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				if (columnName == "NumberOfComponent" && this.NumberOfComponent < 1)
				{
					return "Number of components must be equal or greater than 1";
				}
				return string.Empty;
			}
		}

		static PrincipalComponentModel()
		{
			ManuscriptUtilities.RegisterApplyVariables<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel>(ApplyVariablesGenerated);
		}

		void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			// The cast throws InvalidCastException if the caller passes another type.
			this.ApplyTo((ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel)target, recordFactory, filter);
		}

		public void ApplyTo(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModel target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new global::System.ArgumentNullException("target");
			}
			// A null filter copies every setting; otherwise each name is offered to the filter
			// with this object as source.
			if (filter == null || filter(this, "ModelType"))
			{
				target.ModelType = this.ModelType;
			}
			if (filter == null || filter(this, "ComponentDirection"))
			{
				target.ComponentDirection = this.ComponentDirection;
			}
			if (filter == null || filter(this, "NumberOfComponent"))
			{
				target.NumberOfComponent = this.NumberOfComponent;
			}
			if (filter == null || filter(this, "OutputSeriesDescription"))
			{
				target.OutputSeriesDescription = this.OutputSeriesDescription;
			}
			if (filter == null || filter(this, "UsingCorrelation"))
			{
				target.UsingCorrelation = this.UsingCorrelation;
			}
			if (filter == null || filter(this, "Name"))
			{
				target.Name = this.Name;
			}
			// Series is applied after the scalars. The source must have one. A missing target
			// Series is created by the factory or, if that returns null, by Activator, and is then
			// filled by ApplyProperties2.
			if (filter == null || filter(this, "Series"))
			{
				var sourceNested = this.Series;
				if (sourceNested == null)
				{
					throw new global::System.ArgumentException("Nested property 'Series' in source must not be null.");
				}
				var targetNested = target.Series;
				if (targetNested == null)
				{
					targetNested = (ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions), "Series", sourceNested) ?? Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions>();
					target.Series = targetNested;
				}
				ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyProperties2(sourceNested, targetNested, recordFactory, filter);
			}
			return;
		}

		static void ApplyVariablesGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
		{
			// Only the nested Series store is visited, and the rewritten store is saved back under
			// Series; the model's own settings are not changed by this hook.
			if (__store.TryGetNestedProperty("Series", out var __nestedProperty))
			{
				__nestedProperty.ApplyVariables(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions), __variables, __converter);
				__store.StoreProperty("Series", __nestedProperty.ManuscriptPropertyStore);
			}
		}

		void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		void LoadRecordFromStoreGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			// Each setting follows one pattern. A stored value of the exact type is used directly,
			// another non-null value goes through the converter, and a missing value resets to the
			// fixed default in the else branch.
			var __propertyObject_ModelType = __store.GetPropertyObject("ModelType");
			if (__propertyObject_ModelType != null)
			{
				if (__propertyObject_ModelType is global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModelType __directCastValue_ModelType)
				{
					this.ModelType = __directCastValue_ModelType;
				}
				else
				{
					this.ModelType = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentModelType>(__propertyObject_ModelType);
				}
			}
			else
			{
				ModelType = Analyses.PrincipalComponent.PrincipalComponentModelType.Default;
			}
			var __propertyObject_ComponentDirection = __store.GetPropertyObject("ComponentDirection");
			if (__propertyObject_ComponentDirection != null)
			{
				if (__propertyObject_ComponentDirection is global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.ComponentDirection __directCastValue_ComponentDirection)
				{
					this.ComponentDirection = __directCastValue_ComponentDirection;
				}
				else
				{
					this.ComponentDirection = __converter.ChangeType<global::ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.ComponentDirection>(__propertyObject_ComponentDirection);
				}
			}
			else
			{
				ComponentDirection = Analyses.PrincipalComponent.ComponentDirection.Greatest;
			}
			var __propertyObject_NumberOfComponent = __store.GetPropertyObject("NumberOfComponent");
			if (__propertyObject_NumberOfComponent != null)
			{
				if (__propertyObject_NumberOfComponent is int __directCastValue_NumberOfComponent)
				{
					this.NumberOfComponent = __directCastValue_NumberOfComponent;
				}
				else
				{
					this.NumberOfComponent = __converter.ChangeType<int>(__propertyObject_NumberOfComponent);
				}
			}
			else
			{
				NumberOfComponent = 3;
			}
			var __propertyObject_OutputSeriesDescription = __store.GetPropertyObject("OutputSeriesDescription");
			if (__propertyObject_OutputSeriesDescription != null)
			{
				if (__propertyObject_OutputSeriesDescription is string __directCastValue_OutputSeriesDescription)
				{
					this.OutputSeriesDescription = __directCastValue_OutputSeriesDescription;
				}
				else
				{
					this.OutputSeriesDescription = __converter.ChangeType<string>(__propertyObject_OutputSeriesDescription);
				}
			}
			else
			{
				OutputSeriesDescription = null;
			}
			var __propertyObject_UsingCorrelation = __store.GetPropertyObject("UsingCorrelation");
			if (__propertyObject_UsingCorrelation != null)
			{
				if (__propertyObject_UsingCorrelation is bool __directCastValue_UsingCorrelation)
				{
					this.UsingCorrelation = __directCastValue_UsingCorrelation;
				}
				else
				{
					this.UsingCorrelation = __converter.ChangeType<bool>(__propertyObject_UsingCorrelation);
				}
			}
			else
			{
				UsingCorrelation = true;
			}
			var __propertyObject_Name = __store.GetPropertyObject("Name");
			if (__propertyObject_Name != null)
			{
				if (__propertyObject_Name is string __directCastValue_Name)
				{
					this.Name = __directCastValue_Name;
				}
				else
				{
					this.Name = __converter.ChangeType<string>(__propertyObject_Name);
				}
			}
			else
			{
				Name = "Model 1";
			}
			// A Series entry that is missing or is not an ImmutableSearchTree is replaced by an
			// empty tree, so loading into the nested list still runs, against an empty store.
			var __nestedBlobProperty = __store.GetPropertyObject("Series") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			var __nestedObject = this.Series;
			if (__nestedObject != null)
			{
				var __nestedObjectStore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Series", __nestedBlobProperty ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				__nestedObjectStore.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions>(__nestedObject, __converter, __factory);
			}
			else
			{
				var __nestedObjectStore = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("Series", __nestedBlobProperty ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				// With no Series object, the factory builds one from the nested store; if it
				// returns null, Series stays null.
				var __newRecord = (ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions), "Series", __nestedObjectStore);
				if (__newRecord != null)
				{
					__nestedObjectStore.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.PrincipalComponent.PrincipalComponentInputSeriesDefinitions>(__newRecord, __converter, __factory);
					this.Series = __newRecord;
				}
			}
		}
	}
}
#pragma warning restore CS0108
