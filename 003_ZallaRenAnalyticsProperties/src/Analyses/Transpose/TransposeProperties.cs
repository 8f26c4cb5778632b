/*
 * Holds the settings of a transpose analysis: one base output id and three nested item lists, for
 * output labels, output series and title components. ApplyTo copies them onto another instance,
 * asking the filter once per property and passing the same filter on into each nested list.
 * ApplyVariablesGenerated, registered for this type in the static constructor, applies document
 * variables to the nested stores. LoadRecordFromStoreGenerated rebuilds the object from a property
 * store: the scalar id first, then each nested list, then the completion signal.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Transpose
{
	/// <summary>
	/// This class holds property <see cref="BaseOutputId"/> and the nested items <see cref="OutputLabels"/>, <see cref="OutputSeries"/> and <see cref="TitleComponents"/>.
	/// </summary>
	public class TransposeProperties
		: PropertyChangedBase
		  , IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeProperties>
		  , IGeneratedLoadRecord
	{
		/// <summary>
		/// Runs once, before the first instance is created or a static member is used, so the
		/// variable hook is registered under this type no later than that.
		/// </summary>
		static TransposeProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeProperties>(ApplyVariablesGenerated);
		}
		
		private string m_baseOutputId;

		[ManuscriptProperty("Base id")]
		public string BaseOutputId
		{
			get { return m_baseOutputId; }
			set { this.UpdateProperty(ref m_baseOutputId, value, nameof(BaseOutputId)); }
		}

		/// <summary>
		/// Get-only and created with the object, so the list instance is never replaced. ApplyTo
		/// and loading fill this existing instance, and any code holding a reference to it sees the
		/// current items.
		/// </summary>
		[ManuscriptNestedProperty]
		public NestedItems<TextAndDefault> OutputLabels { get; } = new NestedItems<TextAndDefault>();
		
		[ManuscriptNestedProperty]
		public NestedItems<TextAndDefault> OutputSeries { get; } = new NestedItems<TextAndDefault>();
		
		[ManuscriptNestedProperty]
		public NestedItems<TransposeTitleComponent> TitleComponents { get; } = new NestedItems<TransposeTitleComponent>();
		
		#region Generated code

		/// <summary>
		/// A direct cast rather than 'as'. A target of another type throws InvalidCastException,
		/// while a null target passes the cast and ApplyTo then throws ArgumentNullException.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeProperties)target, recordFactory, filter);
		}

		/// <summary>
		/// Applies all generated and non-generated property values from this instance to other instance of the same type.
		/// </summary>
		/// <param name="target">The instance of target types.</param>
		/// <param name="recordFactory">Factory used to create and manage channel items.</param>
		/// <param name="filter">A filter function to control which properties are applied. If not defined all properties are applied.</param>
		public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TransposeProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null) { throw new ArgumentNullException(nameof(target)); }

			// Apply nested channel properties.
			if (filter == null || filter(this, "BaseOutputId"))
			{
				target.BaseOutputId = BaseOutputId;
			}

			// A false answer from the filter for "OutputLabels" skips the whole list. Otherwise
			// the filter is handed unchanged into ApplyProperties2.
			if (filter == null || filter(this, "OutputLabels"))
			{
				var source      = OutputLabels;
				var destination = target.OutputLabels;

				if (source == null)
				{
					throw new ArgumentException("Nested property 'OutputLabels' in source must not be null.");
				}

				// The list has no setter, so a missing destination cannot be swapped for a new
				// one. It is reported as an error instead of being skipped.
				if (destination == null)
				{
					throw new ArgumentException("Nested target property 'OutputLabels' must not be null because it does not have a setter.");
				}

				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}

			if (filter == null || filter(this, "OutputSeries"))
			{
				var source      = OutputSeries;
				var destination = target.OutputSeries;

				if (source == null)
				{
					throw new ArgumentException("Nested property 'OutputSeries' in source must not be null.");
				}

				if (destination == null)
				{
					throw new ArgumentException("Nested target property 'OutputSeries' must not be null because it does not have a setter.");
				}

				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}
			if (filter == null || filter(this, "TitleComponents"))
			{
				var source      = TitleComponents;
				var destination = target.TitleComponents;

				if (source == null)
				{
					throw new ArgumentException("Nested property 'TitleComponents' in source must not be null.");
				}

				if (destination == null)
				{
					throw new ArgumentException("Nested target property 'TitleComponents' must not be null because it does not have a setter.");
				}

				ManuscriptUtilities.ApplyProperties2(source, destination, recordFactory, filter);
			}
		}

		/// <summary>
		/// Only nested stores that exist under their keys are visited. Each one gets variables
		/// applied against the item list type, and the updated store is written back under the same
		/// key so the outer store holds the changed version.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			if (__store.TryGetNestedProperty("OutputLabels", out var __nested_OutputLabels))
			{
				__nested_OutputLabels.ApplyVariables(typeof(NestedItems<TextAndDefault>), __variables, __converter);
				__store.StoreProperty("OutputLabels", __nested_OutputLabels.ManuscriptPropertyStore);
			}
			
			if (__store.TryGetNestedProperty("OutputSeries", out var __nested_OutputSeries))
			{
				__nested_OutputSeries.ApplyVariables(typeof(NestedItems<TextAndDefault>), __variables, __converter);
				__store.StoreProperty("OutputSeries", __nested_OutputSeries.ManuscriptPropertyStore);
			}
			if (__store.TryGetNestedProperty("TitleComponents", out var __nested_TitleComponents))
			{
				__nested_TitleComponents.ApplyVariables(typeof(NestedItems<TransposeTitleComponent>), __variables, __converter);
				__store.StoreProperty("TitleComponents", __nested_TitleComponents.ManuscriptPropertyStore);
			}
		}

		#endregion

		#region Load State

		/// <summary>
		/// Forwards to the protected virtual method, so a derived class can override loading and
		/// still be reached through this interface.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// This generated method loads the analysis record from the storage emtpy slate.
		/// </summary>
		/// <param name="__store"></param>
		/// <param name="__converter"></param>
		/// <param name="__factory"></param>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Record properties.
			var __value_BaseOutputId = __store.GetPropertyObject("BaseOutputId");
			// A stored value wins over any default. A string is taken as is; any other type goes
			// through ChangeType<String>.
			if (__value_BaseOutputId != null)
			{
				if (__value_BaseOutputId is String __typed_value_BaseOutputId)
				{
					BaseOutputId = __typed_value_BaseOutputId;
				}
				else
				{
					BaseOutputId = __converter.ChangeType<global::System.String>(__value_BaseOutputId);
				}
			}
			else if (this is IPropertyDefault __default_BaseOutputId && __default_BaseOutputId.HasDefaultValue("BaseOutputId"))
			{
				 // Reached only when the object implements IPropertyDefault and reports a default
				 // for this key. A null default object sets the id to null as well.
				 var __defaultObject_BaseOutputId = __default_BaseOutputId.GetDefaultValue("BaseOutputId");
				if (__defaultObject_BaseOutputId is String __typed_value_defType_BaseOutputId)
				{
					BaseOutputId = __typed_value_defType_BaseOutputId;
				}
				else if (__defaultObject_BaseOutputId != null)
				{
					BaseOutputId = __converter.ChangeType<global::System.String>(__defaultObject_BaseOutputId);
				}
				else
				{
					BaseOutputId = null;
				}
			}
			else
			{
				// No stored value and no default: the id is cleared, so a value from before the
				// load never survives it.
				BaseOutputId = null;
			}
			// A missing entry, or one that is not an ImmutableSearchTree, becomes the empty tree
			// below. LoadRecord therefore still runs on the list, against an empty store, rather
			// than being skipped.
			var __nestedStore_OutputLabels = __store.GetPropertyObject("OutputLabels") as ImmutableSearchTree<string, object>;
			var __nested_OutputLabels = OutputLabels;
			if (__nested_OutputLabels != null)
			{
				// Wraps the nested tree as channel properties named after the list key; LoadRecord
				// uses that store to fill the existing list instance.
				var __nestedStore = new AnalysisChannelProperties("OutputLabels", __nestedStore_OutputLabels ?? ImmutableSearchTree<string, object>.Empty);
				__nestedStore.LoadRecord(__nested_OutputLabels, __converter, __factory);
			}
			var __nestedStore_OutputSeries = __store.GetPropertyObject("OutputSeries") as ImmutableSearchTree<string, object>;
			var __nested_OutputSeries = OutputSeries;
			if (__nested_OutputSeries != null)
			{
				var __nestedStore = new AnalysisChannelProperties("OutputSeries", __nestedStore_OutputSeries ?? ImmutableSearchTree<string, object>.Empty);
				__nestedStore.LoadRecord(__nested_OutputSeries, __converter, __factory);
			}
			var __nestedStore_TitleComponents = __store.GetPropertyObject("TitleComponents") as ImmutableSearchTree<string, object>;
			var __nested_TitleComponents = TitleComponents;
			if (__nested_TitleComponents != null)
			{
				var __nestedStore = new AnalysisChannelProperties("TitleComponents", __nestedStore_TitleComponents ?? ImmutableSearchTree<string, object>.Empty);
				__nestedStore.LoadRecord(__nested_TitleComponents, __converter, __factory);
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion

	}
}
