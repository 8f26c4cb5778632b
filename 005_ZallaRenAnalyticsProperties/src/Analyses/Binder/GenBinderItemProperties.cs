/*
 * Adds three generated behaviours to the binder property classes: copying values from one instance
 * onto another (ApplyTo), substituting document variables into a serialized property store
 * (ApplyVariablesGenerated), and loading an instance back from such a store
 * (LoadRecordFromStoreGenerated). Each static constructor registers its type's variable applier
 * with ManuscriptUtilities. ApplyTo copies inherited properties first, then this type's own,
 * letting the optional filter skip names; nested objects are copied in place and channel lists
 * element by element. Loading reads each property as stored value, then declared default, then a
 * fixed fallback, reconciles channels by id, and ends with DoneSettingPropertiesFromSet.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ManuscriptUtilities = ZallaRen.AnalyticsProperties.ManuscriptUtilities;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>Defines the properties of a binder item</summary>
	public abstract partial class BinderItemPropertiesBase
	   : OrderedChannelPropertiesBase, Common.Collections.IChild<BinderItemGroupPropertiesBase>
	{
		/// <summary>
		/// The runtime runs a static constructor once, before the type is first used, so the
		/// registration below exists before any variable application involving this type.
		/// </summary>
		static BinderItemPropertiesBase()
		{
			ManuscriptUtilities.RegisterApplyVariables<BinderItemPropertiesBase>(ApplyVariablesGenerated);
		}

		/// <inheritdoc />
		public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null)
		{
			// The target is checked before the base call, so the base copy never receives null.
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			// Inherited properties are copied first. If the target is a different
			// OrderedChannelPropertiesBase subtype, the type test returns early, so only those
			// shared properties reach it.
			base.ApplyTo(target, recordFactory, filter);

			if (!(target is BinderItemPropertiesBase targetfinalout))
				return;

			// The filter gets the source object and the property name. Returning false leaves the
			// target's current value; a null filter copies every property.
			if (filter == null || filter(this, "ItemType"))
				targetfinalout.ItemType = ItemType;
			if (filter == null || filter(this, "Name"))
				targetfinalout.Name = Name;
		}

		/// <summary>Apply variables to all the strings in the properties</summary>
		/// <param name="__variables">All the variables</param>
		/// <param name="__converter">A type converter</param>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// Only the OrderedChannelPropertiesBase level is passed to the shared routine; this
			// type adds no handling of its own.
			ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
		}

		/// <summary>Load a record from the manuscript using the record factory</summary>
		/// <param name="__store">Where the properties are loaded from</param>
		/// <param name="__converter">A type converter</param>
		/// <param name="__factory">The factory to create objects</param>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// The base loads inherited properties before this type's properties are read.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// With a stored value of another type, such as a string, the converter turns it into a
			// BinderItemType. With no stored value, a declared default from IPropertyDefault is
			// used. With neither, the converter creates the value.
			var loadedItemType = __store.GetPropertyObject("ItemType");
			if (loadedItemType != null)
			{
				if (loadedItemType is BinderItemType loadedItemTypeTyped)
					ItemType = loadedItemTypeTyped;
				else ItemType = __converter.ChangeType<BinderItemType>(loadedItemType);
			}
			else if (this is IPropertyDefault defaultValueInfoItemType && defaultValueInfoItemType.HasDefaultValue("ItemType"))
			{
				// A default that exists but is null leaves ItemType unchanged, because neither
				// branch assigns it.
				var defaultValueItemType = defaultValueInfoItemType.GetDefaultValue("ItemType");
				if (defaultValueItemType is BinderItemType defaultValueItemTypeTyped)
					ItemType = defaultValueItemTypeTyped;
				else if (defaultValueItemType != null)
					ItemType = __converter.ChangeType<BinderItemType>(defaultValueItemType);
			}
			else
			{
				// This is the last fallback, used when the store has no value and no default is
				// declared.
				ItemType = (BinderItemType) __converter.CreateType(typeof(BinderItemType));
			}
			// Name follows the same order: stored value, declared default, then empty string.
			var loadedName = __store.GetPropertyObject("Name");
			if (loadedName != null)
			{
				if (loadedName is String loadedNameTyped)
					Name = loadedNameTyped;
				else Name = __converter.ChangeType<String>(loadedName);;
			}
			else if (this is IPropertyDefault defaultValueInfoName && defaultValueInfoName.HasDefaultValue("Name"))
			{
				var defaultValueName = defaultValueInfoName.GetDefaultValue("Name");
				switch (defaultValueName)
				{
					case String defaultValueNameTyped: Name = defaultValueNameTyped; break;
					// A declared default of null sets Name to null, not the empty string that the
					// field initializer and the final fallback use.
					case null:
						Name = null;
						break;
					default:
						Name = __converter.ChangeType<String>(defaultValueName);
						break;
				}
			}
			else
			{
				// For example, if the store lacks "Name" and the class does not implement
				// IPropertyDefault, Name becomes "".
				Name = "";
			}

			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

	/// <summary>The root properties for a local document</summary>
	public partial class BinderProperties
	   : VariableProperties
	{
		/// <summary>Runs on all generated classes when registering properties</summary>
		static BinderProperties()
		{
			// Registers the root applier, which also walks this type's channels and nested
			// objects.
			ManuscriptUtilities.RegisterApplyVariables<BinderProperties>(ApplyVariablesGenerated);
		}

		/// <inheritdoc />
		public override void ApplyTo
			(VariableProperties target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null) 
		{ 
			// Argument checking happens before any copying, so a null target changes nothing.
			if (target == null) 
				throw new ArgumentNullException(nameof(target));

			base.ApplyTo(target, recordFactory, filter);

			if (!(target is BinderProperties targetfinalout)) 
				return;

			// EmbedDocuments is a plain value, so the target is assigned directly.
			if (filter == null || filter(this, "EmbedDocuments")) 
				targetfinalout.EmbedDocuments = EmbedDocuments;
			// Defaults has no setter, so it is copied into the target's existing instance. A null
			// on either side throws instead of being replaced.
			if (filter == null || filter(this, "Defaults"))
            {
				var __source0 = this.Defaults ?? throw new ArgumentException("Nested property 'Defaults' in source must not be null.");
				var __target0 = targetfinalout.Defaults ?? throw new ArgumentException("Nested target property 'Defaults' must not be null because it does not have a setter.");
				ManuscriptUtilities.ApplyProperties2(__source0, __target0, recordFactory, filter);
			}
			// Template is handled the same way as Defaults: it is copied in place and a null on
			// either side throws.
			if (filter == null || filter(this, "Template"))
            {
				var __source1 = this.Template ?? throw new ArgumentException("Nested property 'Template' in source must not be null.");
				var __target1 = targetfinalout.Template ?? throw new ArgumentException("Nested target property 'Template' must not be null because it does not have a setter.");
				ManuscriptUtilities.ApplyProperties2(__source1, __target1, recordFactory, filter);
			}
			// Channels is copied element by element through ForEachIndex. A null list on either
			// side throws ArgumentException.
			if (filter == null || filter(this, "Channels"))
            {
				var __source2 = this.Channels;
				var __target2 = targetfinalout.Channels;
				if (__source2 == null)
                    throw new ArgumentException("Channel source list 'Channels' must not be null.");
				if (__target2 == null)
					throw new ArgumentException("Channel target list 'Channels' must not be null.");
				ManuscriptUtilities.ForEachIndex(__source2, __target2, recordFactory, filter);
			}
		}

		/// <summary>Apply variables to all the strings in the properties</summary>
		/// <param name="__variables">All the variables</param>
		/// <param name="__converter">A type converter</param>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// The VariableProperties level is processed first, then each channel and nested store.
			ManuscriptUtilities.ApplyVariables(typeof(VariableProperties), __store, __variables, __converter);
			foreach (var __item0 in __store.Channels)
			{
				// Each channel gets its variables applied as a BinderItemPropertiesBase and is
				// then stored back, so the parent store keeps the updated channel.
				__item0.ApplyVariables(typeof(BinderItemPropertiesBase), __variables, __converter);
				__store.StoreChannelProperties(__item0);
			}
			// Nested stores are only processed when present. Each result is written back under the
			// same key, because the nested store is a separate object from the parent's entry.
			if (__store.TryGetNestedProperty("Defaults", out var __nested0))
			{
				__nested0.ApplyVariables(typeof(BinderDefaultProperties), __variables, __converter);
				__store.StoreProperty("Defaults", __nested0.ManuscriptPropertyStore);
			}
			if (__store.TryGetNestedProperty("Template", out var __nested1))
			{
				__nested1.ApplyVariables(typeof(BinderTemplateProperties), __variables, __converter);
				__store.StoreProperty("Template", __nested1.ManuscriptPropertyStore);
			}
		}

		/// <summary>Load a record from the manuscript using the record factory</summary>
		/// <param name="__store">Where the properties are loaded from</param>
		/// <param name="__converter">A type converter</param>
		/// <param name="__factory">The factory to create objects</param>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Inherited variable-level properties are loaded before the binder's own.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// Uses the same stored, default, fallback order as ItemType, with false as the final
			// value.
			var embedDocumentsLoaded = __store.GetPropertyObject("EmbedDocuments");
			if (embedDocumentsLoaded != null)
			{
				if (embedDocumentsLoaded is Boolean embedDocumentsLoadedTyped)
					EmbedDocuments = embedDocumentsLoadedTyped;
				else EmbedDocuments = __converter.ChangeType<Boolean>(embedDocumentsLoaded);;
			}
			else if (this is IPropertyDefault defaultValueInfoEmbedDocuments && defaultValueInfoEmbedDocuments.HasDefaultValue("EmbedDocuments"))
			{
				var defaultValueEmbedDocuments = defaultValueInfoEmbedDocuments.GetDefaultValue("EmbedDocuments");
				if (defaultValueEmbedDocuments is Boolean defaultValueEmbedDocumentsTyped)
					EmbedDocuments = defaultValueEmbedDocumentsTyped;
				else if (defaultValueEmbedDocuments != null)
					EmbedDocuments = __converter.ChangeType<Boolean>(defaultValueEmbedDocuments);
			}
			else
			{
				EmbedDocuments = false;
			}
			// A missing entry, or one that is not an ImmutableSearchTree, becomes Empty. The
			// nested object is still loaded, so its own defaults apply.
			var defaultsNested = __store.GetPropertyObject("Defaults") as ImmutableSearchTree<string, object>;
			var defaultsTarget = Defaults;
			if (defaultsTarget != null) { new AnalysisChannelProperties("Defaults", defaultsNested ?? ImmutableSearchTree<String, Object>.Empty).LoadRecord(defaultsTarget, __converter, __factory); }
			var templateNested = __store.GetPropertyObject("Template") as ImmutableSearchTree<string, object>;
			var templateTarget = Template;
			if (templateTarget != null) { new AnalysisChannelProperties("Template", templateNested ?? ImmutableSearchTree<String, Object>.Empty).LoadRecord(templateTarget, __converter, __factory); }
			// Existing channels are reconciled with the stored channels by id. Matches are
			// reloaded in place, new ids are created, and unmatched existing channels may be
			// removed.
			var channelsIChannel = Channels;
			if (channelsIChannel != null)
			{
				// Channels with a null AnalysisChannelId are left out of the lookup. If two
				// channels share an id, the later one wins.
				var foundChannelsIChannel = new Dictionary<String, BinderItemPropertiesBase>();
				foreach (var __item0 in channelsIChannel)
				{
					var __id = __item0.AnalysisChannelId;
					if (__id != null) foundChannelsIChannel[__id] = __item0;
				}
				foreach (var __channel0 in __store.Channels)
				{
					var __id = __channel0.Id;
					// A match is removed from the lookup, so what remains afterwards is exactly
					// the existing channels absent from the store.
					if (foundChannelsIChannel.TryGetValue(__id, out var item))
					{
						__channel0.LoadRecord(item, __converter, __factory);
						foundChannelsIChannel.Remove(__id);
					}
					else
					{
						// The factory creates the new record. A null result means the stored
						// channel is skipped.
						var __record = (BinderItemPropertiesBase) __factory.Create(typeof(BinderItemPropertiesBase), __id, __channel0);
						if (__record != null)
						{
							__channel0.LoadRecord(__record, __converter, __factory);
							// The id is set after loading, so the next reconciliation can match
							// this record.
							__record.AnalysisChannelId = __id;
							// A null ShouldAdd accepts every new record.
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__id, __record)) channelsIChannel.Add(__record);
						}
					}
				}
				// Example: existing channels A and B with a stored B and C gives B reloaded, C
				// created and added, and A removed. Removal happens only if ShouldDelete is null
				// or returns true.
				foreach (var item in foundChannelsIChannel.Values)
				{
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(item)) channelsIChannel.Remove(item);
				}
				// Sorting runs last, so records added at the end of the list still end up in
				// order.
				OrderedChannelSorter.Sort(channelsIChannel);
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

	/// <summary>Defines the properties of a binder template</summary>
	public partial class BinderTemplateProperties
	   : PropertyChangedBase, IGeneratedApplyProperties<BinderTemplateProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>Runs on all generated classes when registering properties</summary>
		static BinderTemplateProperties()
		{
			// Registers the template's applier for its nested Page and StyleSheet stores.
			ManuscriptUtilities.RegisterApplyVariables<BinderTemplateProperties>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// This untyped entry point casts and forwards. A target of another type throws
		/// InvalidCastException.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(Object target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter)
		{
			ApplyTo((BinderTemplateProperties) target, recordFactory, filter);
		}

		/// <summary>
		///    Copy the values from this object to the another.
		/// </summary>
		/// <param name="target">The target object to modify</param>
		/// <param name="recordFactory">If the property contains map information then it might need to be reloaded into a new object</param>
		/// <param name="filter">If not null then compare method outer to filter properties</param>
		public virtual void ApplyTo(BinderTemplateProperties target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null) 
		{ 
			if (target == null) 
				throw new ArgumentNullException(nameof(target));

			// Both nested objects are getter-only, so each is copied into the target's existing
			// instance, and a null on either side throws.
			if (filter == null || filter(this, "Page"))
            {
				var __source0 = this.Page ?? throw new ArgumentException("Nested property 'Page' in source must not be null.");
				var __target0 = target.Page ?? throw new ArgumentException("Nested target property 'Page' must not be null because it does not have a setter.");
				ManuscriptUtilities.ApplyProperties2(__source0, __target0, recordFactory, filter);
			}
			if (filter == null || filter(this, "StyleSheet"))
            {
				var __source1 = this.StyleSheet ?? throw new ArgumentException("Nested property 'StyleSheet' in source must not be null.");
				var __target1 = target.StyleSheet ?? throw new ArgumentException("Nested target property 'StyleSheet' must not be null because it does not have a setter.");
				ManuscriptUtilities.ApplyProperties2(__source1, __target1, recordFactory, filter);
			}
		}

		/// <summary>Apply variables to all the strings in the properties</summary>
		/// <param name="__variables">All the variables</param>
		/// <param name="__converter">A type converter</param>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			// Each nested store present is processed under its own type and written back under its
			// key.
			if (__store.TryGetNestedProperty("Page", out var __nested0))
			{
				__nested0.ApplyVariables(typeof(PageTemplateProperties), __variables, __converter);
				__store.StoreProperty("Page", __nested0.ManuscriptPropertyStore);
			}
			if (__store.TryGetNestedProperty("StyleSheet", out var __nested1))
			{
				__nested1.ApplyVariables(typeof(StyleSheetProperties), __variables, __converter);
				__store.StoreProperty("StyleSheet", __nested1.ManuscriptPropertyStore);
			}
		}

		/// <summary>
		/// This explicit implementation forwards to the virtual method, so derived templates can
		/// extend loading by overriding it.
		/// </summary>
		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>Load a record from the manuscript using the record factory</summary>
		/// <param name="__store">Where the properties are loaded from</param>
		/// <param name="__converter">A type converter</param>
		/// <param name="__factory">The factory to create objects</param>
		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// A missing or non-tree entry becomes Empty, so Page and StyleSheet always reload and
			// fall back to their defaults.
			var pageNested = __store.GetPropertyObject("Page") as ImmutableSearchTree<string, object>;
			var pageTarget = Page;
			if (pageTarget != null) { new AnalysisChannelProperties("Page", pageNested ?? ImmutableSearchTree<String, Object>.Empty).LoadRecord(pageTarget, __converter, __factory); }
			var styleSheetNested = __store.GetPropertyObject("StyleSheet") as ImmutableSearchTree<string, object>;
			var styleSheetTarget = StyleSheet;
			if (styleSheetTarget != null) { new AnalysisChannelProperties("StyleSheet", styleSheetNested ?? ImmutableSearchTree<String, Object>.Empty).LoadRecord(styleSheetTarget, __converter, __factory); }
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
