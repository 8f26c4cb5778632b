/*
 * Holds the settings of a whole Scalar2 table: name, key, missing-input handling and merge map,
 * plus its labels and its channels as nested item collections. ApplyTo copies these onto another
 * table. A static variable hook substitutes document variables into the Labels and Channels
 * stores. LoadRecordFromStoreGenerated rebuilds the values from a store by setting Name, Key,
 * Dummy and SelectedMissingInputMode, then loading Labels and Channels, and finally calling
 * DoneSettingPropertiesFromSet when the instance implements IManuscriptPropertiesState. Error and
 * MergeMap are presentation values that ApplyTo copies but loading never reads.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
    /// <summary>
    /// Name, Key, Error and SelectedMissingInputMode write through UpdateProperty. Dummy and
    /// MergeMap are plain auto-properties. Dummy starts as true from its initializer, while loading
    /// can later set it to false. Labels and Channels are get-only collections created with the
    /// instance, so their contents can change but the references are never reassigned.
    /// </summary>
    public class Scalar2TableProperties : ChannelIdPropertiesBase, IGeneratedApplyProperties<Scalar2TableProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private string m_name;
        private string m_key;
        private string m_error;
        /// <summary>
        /// Starts at the enum's zero value. Loading replaces it with the stored value, a default,
        /// or MissingInputMode.Error.
        /// </summary>
        private MissingInputMode m_selectedMissingInputMode;

        /// <summary>
        /// The name of the table
        /// </summary>
        [ManuscriptProperty("The name of the table", Default = null)]
        public string Name { get { return m_name; } set { UpdateProperty(ref m_name, value); } }

        /// <summary>
        /// The attribute key for the table, or null if custom keyed
        /// </summary>
        [ManuscriptProperty("The attribute key for the table, or null if custom keyed", Default = null)]
        public string Key { get { return m_key; } set { UpdateProperty(ref m_key, value); } }

        /// <summary>
        /// Dummy property to save empty tables that the user has added.
        /// </summary>
        [ManuscriptProperty("Dummy property to save empty tables that the user has added.", Default = false)]
        public bool Dummy { get; set; } = true;

        /// <summary>
        /// The error
        /// </summary>
        [PresentationProperty]
        public string Error { get { return m_error; } set { UpdateProperty(ref m_error, value); } }

        /// <summary>
        /// The way we should handle missing series
        /// </summary>
        [ManuscriptProperty("The way we should handle missing series", Default = MissingInputMode.Error)]
        public MissingInputMode SelectedMissingInputMode { get { return m_selectedMissingInputMode; } set { UpdateProperty(ref m_selectedMissingInputMode, value); } }

        /// <summary>
        /// The merge map
        /// </summary>
        [PresentationProperty]
        public IReadOnlyList<int?[]> MergeMap { get; set; }

        /// <summary>
        /// Labels.
        /// </summary>
        /// <value>
        /// Labels.
        /// </value>
        [ManuscriptNestedProperty]
        public NestedItems<Scalar2Label> Labels { get; } = new NestedItems<Scalar2Label>();

        /// <summary>
        /// Channels.
        /// </summary>
        /// <value>
        /// Channels.
        /// </value>
        [ManuscriptNestedProperty]
        public NestedItems<Scalar2TableChannelProperties> Channels { get; } = new NestedItems<Scalar2TableChannelProperties>();

        /// <summary>
        /// Runs once for the type before its first use and registers ApplyVariablesGenerated with
        /// ManuscriptUtilities. That is how variable substitution reaches the nested Labels and
        /// Channels stores of this type.
        /// </summary>
        static Scalar2TableProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<Scalar2TableProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// A target of another type makes the cast throw InvalidCastException. A null target passes
        /// the cast and is then rejected by ApplyTo with ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((Scalar2TableProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Applies this instance properties to target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="filter">Filter to remove properties. Optional.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        /// <exception cref="System.ArgumentException">
        /// A nested property in source or target is null.
        /// </exception>
        public virtual void ApplyTo(Scalar2TableProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Each property is copied only when filter is null or returns true for this source and
            // the property name. For example, a filter returning name != "Channels" copies the
            // scalars and merges Labels, but leaves the target's channel items untouched.
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            if (filter == null || filter(this, nameof(Name)))
                target.Name = Name;

            if (filter == null || filter(this, nameof(Key)))
                target.Key = Key;

            if (filter == null || filter(this, nameof(Error)))
                target.Error = Error;

            // Dummy is copied even though it is not written through UpdateProperty, so it is set
            // on the target like any other value.
            if (filter == null || filter(this, nameof(Dummy)))
                target.Dummy = Dummy;

            if (filter == null || filter(this, nameof(SelectedMissingInputMode)))
                target.SelectedMissingInputMode = SelectedMissingInputMode;

            // MergeMap is assigned by reference, so source and target share the same list and the
            // same int?[] arrays. A change made to an inner array through one table is visible
            // through the other.
            if (filter == null || filter(this, nameof(MergeMap)))
                target.MergeMap = MergeMap;

            // Labels has no setter, so its items are merged into the target's existing collection.
            // Both collections must be non-null or an ArgumentException is thrown. By then every
            // scalar above has already been written to target.
            if (filter == null || filter(this, nameof(Labels)))
            {
                NestedItems<Scalar2Label> source = Labels;

                if (source == null)
                    throw new ArgumentException($"Nested property '{nameof(Labels)}' in source must not be null.");

                NestedItems<Scalar2Label> targetValue = target.Labels;

                if (targetValue == null)
                    throw new ArgumentException($"Nested target property '{nameof(Labels)}' must not be null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(source, targetValue, recordFactory, filter);
            }

            // Channels is handled after Labels. If this step throws, the Labels items have already
            // been merged, so the target can be left partly updated.
            if (filter == null || filter(this, nameof(Channels)))
            {
                NestedItems<Scalar2TableChannelProperties> source = Channels;

                if (source == null)
                    throw new ArgumentException($"Nested property '{nameof(Channels)}' in source must not be null.");

                NestedItems<Scalar2TableChannelProperties> targetValue = target.Channels;

                if (targetValue == null)
                    throw new ArgumentException($"Nested target property '{nameof(Channels)}' must not be null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(source, targetValue, recordFactory, filter);
            }
        }

        /// <summary>
        /// Labels and Channels are processed independently and in that order; either one may be
        /// absent from the store, and an absent one is simply skipped. The scalar properties are
        /// not affected by this hook.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Apply variables for each nested property if it exists in the store.
            {
                if (__store.TryGetNestedProperty(nameof(Labels), out ManuscriptPropertiesBase nestedLabels))
                {
                    nestedLabels.ApplyVariables(typeof(NestedItems<Scalar2Label>), __variables, __converter);
                    // Stores the nested Labels store back under its name after substitution, so
                    // the parent store reflects the substituted values. The same step follows for
                    // Channels.
                    __store.StoreProperty(nameof(Labels), nestedLabels.ManuscriptPropertyStore);
                }
                if (__store.TryGetNestedProperty(nameof(Channels), out ManuscriptPropertiesBase nestedChannels))
                {
                    nestedChannels.ApplyVariables(typeof(NestedItems<Scalar2TableChannelProperties>), __variables, __converter);
                    __store.StoreProperty(nameof(Channels), nestedChannels.ManuscriptPropertyStore);
                }
            }
        }

        /// <summary>
        /// Forwards to the protected virtual method, so a derived class that overrides loading is
        /// reached through IGeneratedLoadRecord as well.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase
            __store, IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        /// <summary>
        /// Load record from the store (properties applied from the variables).
        /// </summary>
        /// <param name="__store">The store.</param>
        /// <param name="__converter">The converter.</param>
        /// <param name="__factory">The record factory.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter,
            IRecordFactory __factory)
        {
            // Load each property's record if it exists in the store.
            {
                // Every scalar follows the same fallback: stored value, else an IPropertyDefault
                // default, else a fixed value. A stored string is assigned as is and any other
                // stored value goes through ChangeType<string>. With nothing stored and no
                // default, Name becomes null, which matches its attribute's Default = null.
                object objValueName = __store.GetPropertyObject("Name");
                // Load property.
                if (objValueName != null)
                {
                    if (objValueName is System.String typedValueName)
                        Name = typedValueName;
                    else
                        Name = __converter.ChangeType<System.String>(objValueName);
                }
                else
                { // Set to default value if exists.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("Name"))
                    {
                        object objDefaultValueName = propDefault.GetDefaultValue("Name");

                        if (objDefaultValueName is System.String typedDefaultValueName)
                            Name = typedDefaultValueName;
                        else if(objDefaultValueName != null)
                            Name = __converter.ChangeType<System.String>(objDefaultValueName);
                        else
                            Name = null; // Attribute does not exist (see error handling convention).
                    }
                    else
                    { // No default value. Set to null value.
                        Name = null; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                object objValueKey = __store.GetPropertyObject("Key");
                // Load property.
                if (objValueKey != null)
                {
                    if (objValueKey is System.String typedValueKey)
                        Key = typedValueKey;
                    else
                        Key = __converter.ChangeType<System.String>(objValueKey);
                }
                else
                { // Set to default value if exists.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("Key"))
                    {
                        object objDefaultValueKey = propDefault.GetDefaultValue("Key");

                        if (objDefaultValueKey is System.String typedDefaultValueKey)
                            Key = typedDefaultValueKey;
                        else if(objDefaultValueKey != null)
                            Key = __converter.ChangeType<System.String>(objDefaultValueKey);
                        else
                            Key = null; // Attribute does not exist (see error handling convention).
                    }
                    else
                    { // No default value. Set to null value.
                        Key = null; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                // A stored bool is taken directly; a stored value of another type, such as a
                // string, is converted with ChangeType<bool>.
                object objValueDummy = __store.GetPropertyObject("Dummy");
                // Load property.
                if (objValueDummy != null)
                {
                    if (objValueDummy is System.Boolean typedValueDummy)
                        Dummy = typedValueDummy;
                    else
                        Dummy = __converter.ChangeType<System.Boolean>(objValueDummy);
                }
                else
                { // Set to default value if exists.
                    // A default that exists but is null assigns nothing, so Dummy keeps its
                    // current value. On a fresh instance that value is true from the initializer.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("Dummy"))
                    {
                        object objDefaultValueDummy = propDefault.GetDefaultValue("Dummy");

                        if (objDefaultValueDummy is System.Boolean typedDefaultValueDummy)
                            Dummy = typedDefaultValueDummy;
                        else if(objDefaultValueDummy != null)
                            Dummy = __converter.ChangeType<System.Boolean>(objDefaultValueDummy);
                    }
                    else
                    { // No default value. Set to null value.
                        // With nothing stored and no default, Dummy becomes false, overriding the
                        // true it got from its initializer.
                        Dummy = false; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                object objValueSelectedMissingInputMode = __store.GetPropertyObject("SelectedMissingInputMode");
                // Load property.
                if (objValueSelectedMissingInputMode != null)
                {
                    // A stored MissingInputMode is taken directly. Any other stored value, such as
                    // a number or a name, is converted with ChangeType<MissingInputMode>.
                    if (objValueSelectedMissingInputMode is ZallaRen.AnalyticsProperties.Analyses.MissingInputMode typedValueSelectedMissingInputMode)
                        SelectedMissingInputMode = typedValueSelectedMissingInputMode;
                    else
                        SelectedMissingInputMode = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(objValueSelectedMissingInputMode);
                }
                else
                { // Set to default value if exists.
                    // As with Dummy, a default that exists but is null leaves
                    // SelectedMissingInputMode at its current value.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("SelectedMissingInputMode"))
                    {
                        object objDefaultValueSelectedMissingInputMode = propDefault.GetDefaultValue("SelectedMissingInputMode");

                        if (objDefaultValueSelectedMissingInputMode is ZallaRen.AnalyticsProperties.Analyses.MissingInputMode typedDefaultValueSelectedMissingInputMode)
                            SelectedMissingInputMode = typedDefaultValueSelectedMissingInputMode;
                        else if(objDefaultValueSelectedMissingInputMode != null)
                            SelectedMissingInputMode = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.MissingInputMode>(objDefaultValueSelectedMissingInputMode);
                    }
                    else
                    { // No default value. Set to null value.
                        // Falls back to MissingInputMode.Error, the same value named as Default in
                        // the property's attribute.
                        SelectedMissingInputMode = MissingInputMode.Error; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                // A missing entry, or one that is not an ImmutableSearchTree, is replaced by the
                // Empty tree, so the Labels items are still loaded, just from an empty tree.
                ImmutableSearchTree<string, object> proxy = __store.GetPropertyObject("Labels") as ImmutableSearchTree<string, object>;
                if (Labels != null)
                {
                    // The subtree is wrapped in a temporary AnalysisChannelProperties named after
                    // the property, and the existing collection is passed in. This is needed
                    // because Labels cannot be reassigned.
                    AnalysisChannelProperties nestedProperties = new AnalysisChannelProperties("Labels", proxy ?? ImmutableSearchTree<string, object>.Empty);
                    nestedProperties.LoadRecord(Labels, __converter, __factory);
                }
            }
            {
                // Channels is loaded after Labels and by the same steps, falling back to an empty
                // tree when no nested store exists.
                ImmutableSearchTree<string, object> proxy = __store.GetPropertyObject("Channels") as ImmutableSearchTree<string, object>;
                if (Channels != null)
                {
                    AnalysisChannelProperties nestedProperties = new AnalysisChannelProperties("Channels", proxy ?? ImmutableSearchTree<string, object>.Empty);
                    nestedProperties.LoadRecord(Channels, __converter, __factory);
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
