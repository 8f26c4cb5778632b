/*
 * Defines the polymorphic restriction types that limit which values a document variable may take,
 * together with the entries they hold, and the code that copies, loads and applies variables to
 * them. Each type registers a variable-application handler in its static constructor, copies its
 * own properties onto a target through ApplyTo under an optional per-property filter, and restores
 * them from a property store through LoadRecordFromStoreGenerated. Derived restrictions run the
 * base steps first and then handle their own nested data. SetEnumDescriptions fills display text
 * on enum entries from static descriptor lists after loading, because that text is never read from
 * the store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;

using CommunityToolkit.Mvvm.ComponentModel;

using ZallaRen.AnalyticsProperties.Analyses;

using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses
{
	/// <summary>
	/// A variable restriction can be applied to a sub analysis to indicate which variables
	/// are valid for that channel and if there are any additional validation rules.
	/// </summary>
	[JsonPolymorphic(TypeDiscriminatorPropertyName = "$variablerestriction-type", UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization, IgnoreUnrecognizedTypeDiscriminators = true)]
	[JsonDerivedType(typeof(NullRestriction), "Null")]
	[JsonDerivedType(typeof(ListRestriction), "List")]
	[JsonDerivedType(typeof(IntegerRestriction), "Integer")]
	[JsonDerivedType(typeof(DecimalRestriction), "Decimal")]
	[JsonDerivedType(typeof(RateOfChangeMethodRestriction), "RateOfChangeMethod")]
	[JsonDerivedType(typeof(RateOfChangeModeRestriction), "RateOfChangeMode")]
	[JsonDerivedType(typeof(StatisticsCalculationMethodRestriction), "StatisticsCalculationMethod")]
    [JsonDerivedType(typeof(HPFilterFactorTypeRestriction), "HPFilterFactorType")]
    [JsonDerivedType(typeof(PointInTimeRestriction), "PointInTime")]
    [JsonDerivedType(typeof(DateTimeOffsetRestriction), "DateTimeOffset")]
    [JsonDerivedType(typeof(DateTimeRestriction), "DateTime")]
    [JsonDerivedType(typeof(SeasonalAdjustmentMethodRestriction), "SeasonalAdjustmentMethod")]
    public abstract class VariableRestriction : PropertyChangedBase, IGeneratedApplyProperties<VariableRestriction>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>
		/// Backing field for Enabled, the only property the base restriction copies in ApplyTo and
		/// loads from a store.
		/// </summary>
		private bool m_enabled;

		/// <summary>
		/// Returns a message for the given variable; ListRestriction returns text when the value is
		/// rejected and an empty string otherwise.
		/// </summary>
		public abstract string Validate(DocumentVariable variable);
		/// <summary>
		/// Both overrides shown here have empty bodies, so a callback passed to them is not stored.
		/// </summary>
		public abstract void AddUpdateCallback(Action action);

		[ManuscriptProperty]
		public bool Enabled
		{
			get { return m_enabled; }
			set { UpdateProperty(ref m_enabled, value); }
		}

		/// <summary>
		/// Each variable's Restriction is passed to the single-restriction overload; a null
		/// restriction matches none of its type patterns and is skipped.
		/// </summary>
		public static void SetEnumDescriptions(VariableProperties variables)
		{
			foreach (var restriction in variables.Variables.Items.Select(v => v.Restriction))
				SetEnumDescriptions(restriction);
			
		}

		public static void SetEnumDescriptions(VariableRestriction restriction)
		{
			// Only these four restriction types get text; every other type, including
			// SeasonalAdjustmentMethodRestriction, passes through unchanged.
			if (restriction is RateOfChangeMethodRestriction rocMethod)
			{
				// ZipAction hands the lambda an entry paired with an item of the static method
				// list; the lambda copies that item's description and help text onto the entry.
				rocMethod.Entries.Items.ZipAction(RateOfChangeMethodVariable.Methods, (e, v) =>
				{
					e.Description = v.Description;
					e.HelpText = v.DescriptionWithHelpText.HelpText;
				});
			}
			else if (restriction is RateOfChangeModeRestriction rocMode)
			{
				rocMode.Entries.Items.ZipAction(RateOfChangeModeVariable.Modes, (e, v) =>
				{
					e.Description = v.Description;
					e.HelpText = v.DescriptionWithHelpText.HelpText;
				});
			}
			else if (restriction is HPFilterFactorTypeRestriction hpFilterFactorType)
			{
				hpFilterFactorType.Entries.Items.ZipAction(HPFilterFactorTypeVariable.Types, (e, v) =>
				{
					e.Description = v.Description;
					e.HelpText = v.DescriptionWithHelpText.HelpText;
				});
			}
			else if (restriction is StatisticsCalculationMethodRestriction statisticsCalculationMethod)
			{
				statisticsCalculationMethod.Entries.Items.ZipAction(StatisticsCalculationMethodVariable.Methods, (e, v) =>
				{
					e.Description = v.Description;
					e.HelpText = v.DescriptionWithHelpText.HelpText;
				});
			}
		}

		/// <summary>
		/// Runs once before the type is first used and registers this type's handler, so variables
		/// can be applied to stores of this type.
		/// </summary>
		static VariableRestriction()
		{
			ManuscriptUtilities.RegisterApplyVariables<VariableRestriction>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// The cast makes a target of any other type throw InvalidCastException before anything is
		/// copied.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((VariableRestriction)target, recordFactory, filter);
        }

        /// <summary>
        /// A null filter copies every property; otherwise the filter gets this source and the
        /// property name and decides. Overrides call this first, then copy their own properties.
        /// </summary>
        public virtual void ApplyTo(VariableRestriction target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			if (filter is null || filter(this, "Enabled"))
			    target.Enabled = this.Enabled;
		}

		/// <summary>
		/// The body is empty, so applying variables through this registration changes nothing on
		/// the store.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
		}

		#region LoadVariableRestrictionFromStoreCompiled

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
        	this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Each property is resolved in this order: the stored value, converted when it is not
        /// already a bool; then an IPropertyDefault default; then a value created by the converter.
        /// Example: a stored string is passed to ChangeType&lt;bool&gt;. If a default exists but is
        /// null, Enabled keeps its current value.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
			object o0;
            if ((o0 = __store.GetPropertyObject("Enabled")) != null)
            {
            	if (o0 is bool b_0)
					Enabled = b_0;
				else
					Enabled = __converter.ChangeType<bool>(o0);
            }
			else if (this is IPropertyDefault __pd && __pd.HasDefaultValue("Enabled"))
			{
				var o = __pd.GetDefaultValue("Enabled");
				if (o is bool __pd_b)
					Enabled = __pd_b;
				else if (o != null)
					Enabled = __converter.ChangeType<bool>(o);
			}
			else
                Enabled = (bool)__converter.CreateType(typeof(bool));

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }


		#endregion
	}

	/// <summary>
	/// A NullRestriction makes no restrictions on the validity of the variables, and has no run-time impact.
	/// </summary>
	public sealed class NullRestriction : VariableRestriction
	{
		/// <summary>
		/// Returns an empty string for every variable, so this restriction never reports an error.
		/// </summary>
		public override string Validate(DocumentVariable variable)
		{
			return String.Empty;
		}

		/// <summary>
		/// Empty body; the callback is not kept.
		/// </summary>
		public override void AddUpdateCallback(Action action)
		{
		}

		static NullRestriction()
		{
			ManuscriptUtilities.RegisterApplyVariables<NullRestriction>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Handles the properties inherited from VariableRestriction by passing the store to the
		/// base type's variable application; this type has no fields of its own.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
            ManuscriptUtilities.ApplyVariables(typeof(VariableRestriction), __store, __variables, __converter);
		}
    }

	public sealed partial class ListRestrictionItem : ObservableObject, IChannelItem, IGeneratedApplyProperties<ListRestrictionItem>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
        /// <summary>
        /// Generated by Manuscript. Identifies the analysis channel of the generated implementation, so
        ///	we know which id to use during serialization.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string AnalysisChannelId { get; set; }

       /// <summary>
        /// The identifier used for the list item.
        /// </summary>
        [property: ManuscriptProperty]
        [ObservableProperty]
        string? identifier;

        /// <summary>
        /// The description of the list item, for display and searching.
        /// </summary>
        [property: ManuscriptProperty(Default="")]
        [ObservableProperty]
        string? description = string.Empty;

        /// <summary>
        /// Display-only error text: ApplyTo copies it, but the store load below never reads it, so
        /// it is not restored from a store.
        /// </summary>
        [property: PresentationProperty]
        [ObservableProperty]
        string? error;

        static ListRestrictionItem()
		{
			ManuscriptUtilities.RegisterApplyVariables<ListRestrictionItem>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Casts the target first, so a target of another type throws before any copying.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((ListRestrictionItem)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies Identifier, Description and Error in that order, each gated by the filter, with
        /// the property name passed to the filter call.
        /// </summary>
        public void ApplyTo(ListRestrictionItem target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			if (filter is null || filter(this, "Identifier"))
			    target.Identifier = this.Identifier;
			if (filter is null || filter(this, "Description"))
			    target.Description = this.Description;
			if (filter is null || filter(this, "Error"))
			    target.Error = this.Error;
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
		}

		#region LoadListRestrictionItemFromStoreCompiled

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
        	this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        
        /// <summary>
        /// Missing values fall back directly, Identifier to null and Description to an empty
        /// string, matching the attribute default; no IPropertyDefault lookup is made here.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
			object o0;
            if ((o0 = __store.GetPropertyObject("Identifier")) != null)
            {
            	if (o0 is string s_0)
					Identifier = s_0;
				else
					Identifier = __converter.ChangeType<string>(o0);
            }
			else
                Identifier = null;

			object o1;
            if ((o1 = __store.GetPropertyObject("Description")) != null)
            {
            	if (o1 is string s_1)
					Description = s_1;
				else
					Description = __converter.ChangeType<string>(o1);
            }
			else
                Description = "";
        }


		#endregion
	}

	/// <summary>
	/// Restriction that holds a nested list of item records and rejects list variables that have no
	/// value.
	/// </summary>
	public class ListRestriction : VariableRestriction
	{
		public ListRestriction()
		{
		}

		/// <summary>
		/// Getter-only and initialized here, so ApplyTo and loading fill the existing collection
		/// instead of replacing it.
		/// </summary>
		[ManuscriptNestedProperty]
		public NestedItems<ListRestrictionItem> Lists { get; } = new();

		/// <summary>
		/// The message is returned only for a ListVariable whose Value is null or empty; variables
		/// of any other type pass with an empty string.
		/// </summary>
		public override string Validate(DocumentVariable variable)
		{
			if (variable is ListVariable listVar && listVar.Value.IsNullOrEmpty())
			{
				return "Value cannot be empty";
			}
			else
			{
				return string.Empty;
			}
		}

		public override void AddUpdateCallback(Action action)
		{
		}

		static ListRestriction()
		{
			ManuscriptUtilities.RegisterApplyVariables<ListRestriction>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// The base copy runs first, so a target of another restriction type receives only Enabled.
		/// Example: applying a ListRestriction onto a NullRestriction copies Enabled and returns
		/// before touching Lists.
		/// </summary>
		public override void ApplyTo(VariableRestriction target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target is null)
				throw new ArgumentNullException(nameof(target));

			base.ApplyTo(target, recordFactory, filter);

			if (!(target is ListRestriction targetCast))
				return;
			
			if (filter is null || filter(this, "Lists"))
			{
			    NestedItems<ListRestrictionItem> __src = this.Lists ?? throw new ArgumentException("Nested property 'Lists' in source must not be null.");
			    NestedItems<ListRestrictionItem> __tar = targetCast.Lists ?? throw new ArgumentException("Nested target property 'Lists' must not be null because it does not have a setter.");
			    // The nested items are merged into the target's existing collection, with the same
			    // factory and filter passed down.
			    ManuscriptUtilities.ApplyProperties2(__src, __tar, recordFactory, filter);
			}
		}

		/// <summary>
		/// Applies the base properties first, then applies variables to the nested Lists store and
		/// writes it back under the same key, so the updated nested store replaces the old one.
		/// </summary>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
            ManuscriptUtilities.ApplyVariables(typeof(VariableRestriction), __store, __variables, __converter);
			if (__store.TryGetNestedProperty("Lists", out var __np))
			{
                __np.ApplyVariables(typeof(NestedItems<ListRestrictionItem>), __variables, __converter);
				__store.StoreProperty("Lists", __np.ManuscriptPropertyStore);
			}
		}

		#region LoadListRestrictionFromStoreCompiled

        /// <summary>
        /// Loads Enabled through the base method before reading the nested list data.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

			var __storeProp = __store.GetPropertyObject("Lists");
			// A missing entry or one of another type gives null here, and the empty tree is used
			// instead, so Lists is still loaded from empty data.
			var __storeData = __storeProp as ImmutableSearchTree<string, object>;

			{
				var __instance370_Lists = this.Lists;
				if (__instance370_Lists is not null)
				{
					// The tree is wrapped as a channel property set named after the property
					// before the existing collection is loaded from it.
					new AnalysisChannelProperties("Lists", __storeData ?? ImmutableSearchTree<string, object>.Empty).LoadRecord(__instance370_Lists, __converter, __factory);
				}
			}

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }


		#endregion
	}

	public partial class EnumEntry<T> : ChannelIdPropertiesBase, ICloneable, IGeneratedApplyProperties<EnumEntry<T>>, IGeneratedApplyProperties, IGeneratedLoadRecord where T : struct, Enum
	{
		/// <summary>
		/// The explicit interface member forwards to the typed Clone.
		/// </summary>
		object ICloneable.Clone() => Clone();

		/// <summary>
		/// Copies Value, Description, HelpText and Enabled into a new entry; properties of the base
		/// class are not set here.
		/// </summary>
		public EnumEntry<T> Clone()
		{
			return new EnumEntry<T>()
			{
				Value = this.Value,
				Description = this.Description,
				HelpText = this.HelpText,
				Enabled = this.Enabled
			};
		}

		/// <summary>
		/// Stored property; -1 is the default used when neither the store nor IPropertyDefault
		/// gives a value.
		/// </summary>
		[ObservableProperty]
        [ManuscriptProperty(Default = -1)]
		public partial T Value { get; set; }

		/// <summary>
		/// Display text only; it is not loaded from the store and is filled by SetEnumDescriptions.
		/// </summary>
		[ObservableProperty]
		[PresentationProperty]
		public partial string? Description { get; set; }

		[ObservableProperty]
		[PresentationProperty]
		public partial string? HelpText { get; set; }

		[ObservableProperty]
		[ManuscriptProperty]
		public partial bool Enabled { get; set; }

		/// <summary>
		/// Static constructors run once for each closed generic type, so every enum used as T
		/// registers its own handler.
		/// </summary>
		static EnumEntry()
		{
			ManuscriptUtilities.RegisterApplyVariables<EnumEntry<T>>(ApplyVariablesGenerated);
		}

		/// <summary>
		/// Casts the target to the same closed type before any copying, so a different type throws.
		/// </summary>
		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            this.ApplyTo((EnumEntry<T>)target, recordFactory, filter);
        }

        /// <summary>
        /// Copies all four properties under the filter, including the display text that the store
        /// load skips.
        /// </summary>
        public virtual void ApplyTo(EnumEntry<T> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			if (filter is null || filter(this, "Value"))
			    target.Value = this.Value;
			if (filter is null || filter(this, "Description"))
			    target.Description = this.Description;
			if (filter is null || filter(this, "HelpText"))
			    target.HelpText = this.HelpText;
			if (filter is null || filter(this, "Enabled"))
			    target.Enabled = this.Enabled;
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
		}

		#region LoadEnumEntryFromStoreCompiled

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
        	this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Loads Value first, then Enabled. Each follows the same order: the stored value,
        /// converted when its type differs; then an IPropertyDefault default; then a fallback. A
        /// null default leaves the property unchanged.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
			object o0;
            if ((o0 = __store.GetPropertyObject("Value")) != null)
            {
            	if (o0 is T t_0)
					Value = t_0;
				else
					Value = __converter.ChangeType<T>(o0);
            }
			else if (this is IPropertyDefault __pd && __pd.HasDefaultValue("Value"))
			{
				var o = __pd.GetDefaultValue("Value");
				if (o is T __pd_t)
					Value = __pd_t;
				else if (o != null)
					Value = __converter.ChangeType<T>(o);
			}
			else
                Value = __converter.ChangeType<T>(-1);

			object o1;
            if ((o1 = __store.GetPropertyObject("Enabled")) != null)
            {
            	if (o1 is bool b_1)
					Enabled = b_1;
				else
					Enabled = __converter.ChangeType<bool>(o1);
            }
			else if (this is IPropertyDefault __pd1 && __pd1.HasDefaultValue("Enabled"))
			{
				var o = __pd1.GetDefaultValue("Enabled");
				if (o is bool __pd1_b)
					Enabled = __pd1_b;
				else if (o != null)
					Enabled = __converter.ChangeType<bool>(o);
			}
			else
                Enabled = (bool)__converter.CreateType(typeof(bool));

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }


		#endregion
	}
}
