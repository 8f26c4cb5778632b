/*
 * Holds smoothing settings as a tree: SmoothingProperties owns one SmoothingMethodCollection,
 * which owns a list of SmoothingMethodDefinition records keyed by channel id. ApplyTo walks the
 * tree from source to target. It creates the nested collection through the record factory when the
 * target lacks one and hands the list items to ManuscriptUtilities.ForEach. Loading walks the same
 * path from a ManuscriptPropertiesBase store: the nested store is wrapped and loaded into the
 * collection. The collection then reconciles its items against the store's channels, reusing,
 * creating and removing definitions by id. Static constructors register each type's
 * variable-application step.
 */
namespace ZallaRen.AnalyticsProperties.Analyses.Smoothing {
	using Common;
	using ZallaRen.Common;
	using ZallaRen.Common.Entities;
	using ZallaRen.Common.Extensions;
	using System;
	using System.CodeDom.Compiler;
	using System.Collections.ObjectModel;
	using System.Collections.Generic;

	/// <summary>
	/// Contains settings for smoothing methods
	/// </summary>
	public class SmoothingMethodCollection : PropertyChangedBase, IGeneratedApplyProperties<SmoothingMethodCollection>, IGeneratedLoadRecord {
		/// <summary>
		/// Getter-only and initialized here, so the list object is never replaced; loading and
		/// ApplyTo change its contents in place.
		/// </summary>
		[ManuscriptChannelsProperty]
		public ObservableCollection<SmoothingMethodDefinition> Definitions { get; } = new ObservableCollection<SmoothingMethodDefinition>();

		static SmoothingMethodCollection() {
			ManuscriptUtilities.RegisterApplyVariables<SmoothingMethodCollection>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
			this.ApplyTo((SmoothingMethodCollection)target, recordFactory, filter);
		}

		public virtual void ApplyTo(SmoothingMethodCollection target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
			if (target == null) {
				throw new ArgumentNullException(nameof(target));
			}
			// Both lists must exist; the pairing of source and target items is left to
			// ManuscriptUtilities.ForEach, which receives the same factory and filter.
			if (filter == null || filter.Invoke(this, nameof(this.Definitions))) {
 				var sourcelist = this.Definitions;
				var targetlist = target.Definitions;
				if (sourcelist == null) {
					throw new ArgumentException("Channel source list 'Definitions' must not be null.");
				}
				if (targetlist == null) {
					throw new ArgumentException("Channel target list 'Definitions' must not be null.");
				}
				ManuscriptUtilities.ForEach(sourcelist, targetlist, recordFactory, filter);
			}
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
			// Each channel in the store has the variables for SmoothingMethodDefinition applied
			// and is then written back to the store, so the updated values stay in it.
			foreach (var __channel in __store.Channels) {
				__channel.ApplyVariables(typeof(SmoothingMethodDefinition), __variables, __converter);
				__store.StoreChannelProperties(__channel);
			}
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// Reconciles the list with the store by channel id. Example: items a and b, with
			// channels b and c in the store, reload b in place and create c through the factory.
			// Item a is left as an orphan and is removed unless ShouldDelete rejects it.
			if (this.Definitions is ObservableCollection<SmoothingMethodDefinition> __definitions0) {
				var __existing0 = new Dictionary<string, SmoothingMethodDefinition>();
				foreach (var __definition0 in __definitions0) {
					var __channelid0 = __definition0.ChannelId;
					if (__channelid0 != null) {
						// Items without a channel id are never matched and never removed; if two
						// items share an id, the later one is the one indexed.
						__existing0[__channelid0] = __definition0;
					}
				}
				foreach (var __channel in __store.Channels) {
					var __channelid0 = __channel.Id;
					if (__existing0.TryGetValue(__channelid0, out var __existing)) {
						__channel.LoadRecord<SmoothingMethodDefinition>(__existing, __converter, __factory);
						// Removing the match leaves only unmatched items as orphans; a second
						// store channel with the same id then finds no entry and is created as
						// new.
						__existing0.Remove(__channelid0);
					}
					else {
						// The factory may return null, in which case the channel is skipped and no
						// item is added.
						var __created = (SmoothingMethodDefinition)__factory.Create(typeof(SmoothingMethodDefinition), __channelid0, __channel);
						if (__created != null) {
							__channel.LoadRecord<SmoothingMethodDefinition>(__created, __converter, __factory);
							// The id is set after loading, so the new item carries the store's
							// channel id whatever the load assigned.
							__created.ChannelId = __channelid0;
							// A null ShouldAdd accepts every created item; otherwise it can reject
							// one, which is then loaded but not added.
							if (__factory.ShouldAdd == null || __factory.ShouldAdd(__channelid0, __created)) {
								__definitions0.Add(__created);
							}
						}
					}
				}
				foreach (var __orphan in __existing0.Values) {
					if (__factory.ShouldDelete == null || __factory.ShouldDelete(__orphan)) {
						__definitions0.Remove(__orphan);
					}
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

	/// <summary>
	/// Smoothing method entry in the collection, extending SmoothingChannelProperties with channel
	/// ids and a tag.
	/// </summary>
	public class SmoothingMethodDefinition : SmoothingChannelProperties, IChannelItem {
		public SmoothingMethodDefinition() {
			this.ChannelId = Manuscript.CreateChannelId();
		} 

		/// <summary>
		/// Runs the parameterless constructor first, then replaces its generated id with the given
		/// one and uses that id as AnalysisChannelId too.
		/// </summary>
		public SmoothingMethodDefinition(string channelId) : this() {
			this.AnalysisChannelId = this.ChannelId = channelId;
		}

		public bool IsCustomMethod { get; set; }

		/// <summary>
		/// Through IChannelItem, AnalysisChannelId reads and writes ChannelId, not the public
		/// AnalysisChannelId property, so the two can differ.
		/// </summary>
		string IChannelItem.AnalysisChannelId { get => this.ChannelId; set => this.ChannelId = value; }

		[ManuscriptChannelIdProperty]
		public string ChannelId { get; set; }

		[ManuscriptProperty("The underlying channel id")]
		public string AnalysisChannelId { get; set; }

		[ManuscriptProperty("The list operation tag", Default =null)]
		public string Tag { get; set; }

		public void SetupListChannelStdDevIds(SmoothingMethodDefinition list) {
			// Builds each id by appending this item's ChannelId to the list's id; e.g. an
			// UpperStdDevChannelId of "U" on the list and a ChannelId of "c1" give "Uc1". String
			// concatenation treats a null on either side as empty.
			this.UpperStdDevChannelId = list.UpperStdDevChannelId + this.ChannelId;
			this.LowerStdDevChannelId = list.LowerStdDevChannelId + this.ChannelId;
		}

		/// <summary>
		/// Returns this for chaining; a non-ordinal call changes nothing.
		/// </summary>
		public SmoothingMethodDefinition AdjustForOdinal(bool isOrdinal) {
			if (isOrdinal) {
				this.Length = 12;
				this.ShortPeriod = 12;
				this.LongPeriod = 36;
			}
			return this;
		}

		static SmoothingMethodDefinition() {
			ManuscriptUtilities.RegisterApplyVariables<SmoothingMethodDefinition>(ApplyVariablesGenerated);
		}

		public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
			if (target == null) {
				throw new ArgumentNullException(nameof(target));
			}
			// Base properties first, then AnalysisChannelId and Tag when the target is a
			// SmoothingMethodDefinition; ChannelId and IsCustomMethod are not copied here.
			base.ApplyTo(target, recordFactory, filter);
			var __typedtarget = target as SmoothingMethodDefinition;
			if (__typedtarget == null) {
				return;
			}
			if (filter == null || filter.Invoke(this, nameof(this.AnalysisChannelId))) {
				__typedtarget.AnalysisChannelId = this.AnalysisChannelId;
			}
			if (filter == null || filter.Invoke(this, nameof(this.Tag))) {
				__typedtarget.Tag = this.Tag;
			}
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
			ManuscriptUtilities.ApplyVariables(typeof(SmoothingChannelProperties), __store, __variables, __converter);
		}

		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// After the base restores its values, AnalysisChannelId and Tag each follow the same
			// chain: a stored string, then a converted object, then the IPropertyDefault default,
			// else null.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			// Restore: string AnalysisChannelId
			var __obj_AnalysisChannelId = __store.GetPropertyObject("AnalysisChannelId");
			if (__obj_AnalysisChannelId != null) {
				if (__obj_AnalysisChannelId is string __string_AnalysisChannelId) {
					this.AnalysisChannelId = __string_AnalysisChannelId;
				}
				else {
					this.AnalysisChannelId = __converter.ChangeType<string>(__obj_AnalysisChannelId);
				}
			}
			else {
				if (this is IPropertyDefault __withdefaults_AnalysisChannelId && __withdefaults_AnalysisChannelId.HasDefaultValue("AnalysisChannelId")) {
					var __default = __withdefaults_AnalysisChannelId.GetDefaultValue("AnalysisChannelId");
					if (__default is string __string_AnalysisChannelId) {
						this.AnalysisChannelId = __string_AnalysisChannelId;
					}
					else if (__default != null) {
						this.AnalysisChannelId = __converter.ChangeType<string>(__default);
					}
					else {
						this.AnalysisChannelId = default;
					}
				}
				else {
					this.AnalysisChannelId = default;
				}
			}
			// Restore: string Tag
			var __obj_Tag = __store.GetPropertyObject("Tag");
			if (__obj_Tag != null) {
				if (__obj_Tag is string __string_Tag) {
					this.Tag = __string_Tag;
				}
				else {
					this.Tag = __converter.ChangeType<string>(__obj_Tag);
				}
			}
			else {
				if (this is IPropertyDefault __withdefaults_Tag && __withdefaults_Tag.HasDefaultValue("Tag")) {
					var __default = __withdefaults_Tag.GetDefaultValue("Tag");
					if (__default is string __string_Tag) {
						this.Tag = __string_Tag;
					}
					else if (__default != null) {
						this.Tag = __converter.ChangeType<string>(__default);
					}
					else {
						this.Tag = default;
					}
				}
				else {
					this.Tag = default;
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

	/// <summary>
	/// Contains settings for smoothing functions
	/// </summary>
	public class SmoothingProperties : PropertyChangedBase, IGeneratedApplyProperties<SmoothingProperties>, IGeneratedLoadRecord {
		[ManuscriptNestedProperty]
		public SmoothingMethodCollection Methods { get; set; } = new SmoothingMethodCollection();

		static SmoothingProperties() {
			ManuscriptUtilities.RegisterApplyVariables<SmoothingProperties>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) {
			this.ApplyTo((SmoothingProperties)target, recordFactory, filter);
		}

		public virtual void ApplyTo(SmoothingProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
			if (target == null) {
				throw new ArgumentNullException(nameof(target));
			}
			if (filter == null || filter.Invoke(this, nameof(this.Methods))) {
				var __source = this.Methods;
				var __targetValue = target.Methods;
				if (__source == null) {
					throw new ArgumentException("Nested property 'Methods' in source must not be null.");
				}
				if (__targetValue == null) {
					// A missing target collection is created through the factory, or as a new
					// instance when the factory returns null, and stored on the target before
					// properties are applied to it.
					__targetValue = target.Methods = (SmoothingMethodCollection)recordFactory.Create(typeof(SmoothingMethodCollection), nameof(this.Methods), __source) ?? new SmoothingMethodCollection();
				}
				ManuscriptUtilities.ApplyProperties2<SmoothingMethodCollection>(__source, __targetValue, recordFactory, filter);
			}
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter) {
			// Variables are applied only when the store has a nested entry for Methods; the
			// updated nested store then replaces that entry.
			if (__store.TryGetNestedProperty("Methods", out var __nested_Methods)) {
				__nested_Methods.ApplyVariables(typeof(SmoothingMethodCollection), __variables, __converter);
				__store.StoreProperty("Methods", __nested_Methods.ManuscriptPropertyStore);
			}
		}

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
			// When the nested entry is absent or of another type, an empty tree is used instead,
			// so loading still runs and absent values fall back to defaults.
			var __backingImmutable0 = __store.GetPropertyObject("Methods") as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
			if (this.Methods is SmoothingMethodCollection __nested0) {
				var __store2 = new AnalysisChannelProperties("Methods", __backingImmutable0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				__store2.LoadRecord(__nested0, __converter, __factory);
			}
			else {
				var __store0 = new AnalysisChannelProperties("Methods", __backingImmutable0 ?? ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
				// When Methods is null, the factory creates a collection that is loaded and then
				// assigned; a null from the factory leaves Methods null.
				var __created = (SmoothingMethodCollection)__factory.Create(typeof(SmoothingMethodCollection), "Methods", __store0);
				if (__created != null) {
					__store0.LoadRecord(__created, __converter, __factory);
					this.Methods = __created;
				}
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
