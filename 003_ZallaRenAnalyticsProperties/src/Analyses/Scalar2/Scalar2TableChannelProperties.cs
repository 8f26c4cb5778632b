/*
 * Holds the settings of one channel in a Scalar2 table and moves them three ways. ApplyTo copies
 * them onto another instance. The registered variable hook substitutes document variables into the
 * nested Overrides store. LoadRecordFromStoreGenerated fills the properties back in from a
 * property store. Only the four ManuscriptProperty scalars and Overrides are read during load;
 * MergeMapIndex, Parent and ListMeta are copied by ApplyTo but never loaded. Loading assigns those
 * scalars first, then the Overrides items, and only then signals completion through
 * IManuscriptPropertiesState when the instance implements it.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar2
{
    /// <summary>
    /// The four private backing fields are written only through UpdateProperty in their setters.
    /// MergeMapIndex, Parent and ListMeta are plain auto-properties. Overrides is a get-only
    /// collection created with the instance, so its contents can change but the reference cannot be
    /// reassigned after construction.
    /// </summary>
    public class Scalar2TableChannelProperties : ChannelIdPropertiesBase, IGeneratedApplyProperties<Scalar2TableChannelProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        private bool m_isSortSource;
        private string m_description;
        private string m_constantChannelId;
        private string m_listChannelId;

        /// <summary>
        /// List channel id
        /// </summary>
        [ManuscriptProperty("List channel id")]
        public string ListChannelId { get { return m_listChannelId; } set { UpdateProperty(ref m_listChannelId, value); } }

        /// <summary>
        /// Constant channel id
        /// </summary>
        [ManuscriptProperty("Constant channel id")]
        public string ConstantChannelId { get { return m_constantChannelId; } set { UpdateProperty(ref m_constantChannelId, value); } }

        /// <summary>
        /// Channel overrides.
        /// </summary>
        /// <value>
        /// Channel overrides.
        /// </value>
        [ManuscriptNestedProperty]
        public NestedItems<Scalar2TableChannelOverride> Overrides { get; } = new NestedItems<Scalar2TableChannelOverride>();

        /// <summary>
        /// List name
        /// </summary>
        [ManuscriptProperty("List name")]
        public string Description { get { return m_description; } set { UpdateProperty(ref m_description, value); } }

        /// <summary>
        /// Is sort source
        /// </summary>
        [ManuscriptProperty("Is sort source")]
        public bool IsSortSource { get { return m_isSortSource; } set { UpdateProperty(ref m_isSortSource, value); } }

        /// <summary>
        /// Merge map index
        /// </summary>
        [PresentationProperty]
        public int MergeMapIndex { get; set; }

        /// <summary>
        /// Parent
        /// </summary>
        [PresentationProperty]
        public Scalar2TableProperties Parent { get; set; }

        /// <summary>
        /// List meta data.
        /// </summary>
        [PresentationProperty]
        public ListMetadata ListMeta { get; set; }

        /// <summary>
        /// Runs once for the type before its first use and registers ApplyVariablesGenerated with
        /// ManuscriptUtilities under this type. Because the hook is static, it works on the store
        /// it is given and never on a particular instance.
        /// </summary>
        static Scalar2TableChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<Scalar2TableChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Non-generic entry point for applying properties. A target of another type makes the cast
        /// throw InvalidCastException. A null target passes the cast and is then rejected by
        /// ApplyTo with ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((Scalar2TableChannelProperties)target, recordFactory, filter);
        }

        /// <summary>
        /// Applies this instance properties to target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="filter">Filter to remove properties. Optional.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        /// <exception cref="System.ArgumentException">Nested property 'Overrides' in source or target is null.</exception>
        public virtual void ApplyTo(Scalar2TableChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Each property below is copied only when filter is null or returns true for this
            // source and the property name. For example, a filter returning name != "Description"
            // copies everything except Description. The same filter is also passed on with the
            // Overrides items.
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // ListChannelId is assigned through its setter, which goes through UpdateProperty.
            if (filter == null || filter(this, nameof(ListChannelId)))
                target.ListChannelId = ListChannelId;

            if (filter == null || filter(this, nameof(ConstantChannelId)))
                target.ConstantChannelId = ConstantChannelId;

            if (filter == null || filter(this, nameof(Description)))
                target.Description = Description;

            if (filter == null || filter(this, nameof(IsSortSource)))
                target.IsSortSource = IsSortSource;

            // MergeMapIndex, Parent and ListMeta are presentation values that loading never reads,
            // yet they are copied here, so ApplyTo also carries presentation state to the target.
            if (filter == null || filter(this, nameof(MergeMapIndex)))
                target.MergeMapIndex = MergeMapIndex;

            // Parent is a class reference, so afterwards source and target point at the same
            // Scalar2TableProperties instance rather than at separate copies.
            if (filter == null || filter(this, nameof(Parent)))
                target.Parent = Parent;

            if (filter == null || filter(this, nameof(ListMeta)))
                target.ListMeta = ListMeta;

            // Overrides has no setter, so its items are merged into the target's existing
            // collection instead of replacing it. Both collections must be non-null or an
            // ArgumentException is thrown. By that point every scalar property above has already
            // been written to target.
            if (filter == null || filter(this, nameof(Overrides)))
            {
                NestedItems<Scalar2TableChannelOverride> source = Overrides;

                if (source == null)
                    throw new ArgumentException($"Nested property '{nameof(Overrides)}' in source must not be null.");

                NestedItems<Scalar2TableChannelOverride> targetValue = target.Overrides;

                if (targetValue == null)
                    throw new ArgumentException("Nested target property \'Overrides\' must not be null because it does not have a setter.");

                ManuscriptUtilities.ApplyProperties2(source, targetValue, recordFactory, filter);
            }
        }

        /// <summary>
        /// Only the nested Overrides store takes part in variable substitution; the scalar
        /// properties are not touched by this hook. When the store holds no nested Overrides entry,
        /// the method does nothing.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Apply variables for each nested property if it exists in the store.
            {
                if (__store.TryGetNestedProperty(nameof(Overrides), out ManuscriptPropertiesBase nestedOverrides))
                {
                    nestedOverrides.ApplyVariables(typeof(NestedItems<Scalar2TableChannelOverride>), __variables, __converter);
                    // Writes the nested store back under the same name after ApplyVariables has
                    // run. Later reads of the parent store therefore see Overrides in its
                    // substituted state.
                    __store.StoreProperty(nameof(Overrides), nestedOverrides.ManuscriptPropertyStore);
                }
            }
        }

        /// <summary>
        /// Forwards to the protected virtual method, so a derived class that overrides loading is
        /// also reached by callers going through IGeneratedLoadRecord.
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
                // default, else an empty value. A stored string such as "A7" is assigned as is, a
                // stored non-string goes through the converter's ChangeType<string>, and a missing
                // entry with no default leaves ListChannelId null.
                object objValueListChannelId = __store.GetPropertyObject("ListChannelId");
                // Load property.
                if (objValueListChannelId != null)
                {
                    if (objValueListChannelId is System.String typedValueListChannelId)
                        ListChannelId = typedValueListChannelId;
                    else
                        ListChannelId = __converter.ChangeType<System.String>(objValueListChannelId);
                }
                else
                { // Set to default value if exists.
                    // Defaults come only from the instance itself through IPropertyDefault. For
                    // the string properties, a default that exists but is null still sets the
                    // property to null.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("ListChannelId"))
                    {
                        object objDefaultValueListChannelId = propDefault.GetDefaultValue("ListChannelId");

                        if (objDefaultValueListChannelId is System.String typedDefaultValueListChannelId)
                            ListChannelId = typedDefaultValueListChannelId;
                        else if(objDefaultValueListChannelId != null)
                            ListChannelId = __converter.ChangeType<System.String>(objDefaultValueListChannelId);
                        else
                            ListChannelId = null; // Attribute does not exist (see error handling convention).
                    }
                    else
                    { // No default value. Set to null value.
                        ListChannelId = null; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                object objValueConstantChannelId = __store.GetPropertyObject("ConstantChannelId");
                // Load property.
                if (objValueConstantChannelId != null)
                {
                    if (objValueConstantChannelId is System.String typedValueConstantChannelId)
                        ConstantChannelId = typedValueConstantChannelId;
                    else
                        ConstantChannelId = __converter.ChangeType<System.String>(objValueConstantChannelId);
                }
                else
                { // Set to default value if exists.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("ConstantChannelId"))
                    {
                        object objDefaultValueConstantChannelId = propDefault.GetDefaultValue("ConstantChannelId");

                        if (objDefaultValueConstantChannelId is System.String typedDefaultValueConstantChannelId)
                            ConstantChannelId = typedDefaultValueConstantChannelId;
                        else if(objDefaultValueConstantChannelId != null)
                            ConstantChannelId = __converter.ChangeType<System.String>(objDefaultValueConstantChannelId);
                        else
                            ConstantChannelId = null; // Attribute does not exist (see error handling convention).
                    }
                    else
                    { // No default value. Set to null value.
                        ConstantChannelId = null; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                object objValueDescription = __store.GetPropertyObject("Description");
                // Load property.
                if (objValueDescription != null)
                {
                    if (objValueDescription is System.String typedValueDescription)
                        Description = typedValueDescription;
                    else
                        Description = __converter.ChangeType<System.String>(objValueDescription);
                }
                else
                { // Set to default value if exists.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("Description"))
                    {
                        object objDefaultValueDescription = propDefault.GetDefaultValue("Description");

                        if (objDefaultValueDescription is System.String typedDefaultValueDescription)
                            Description = typedDefaultValueDescription;
                        else if(objDefaultValueDescription != null)
                            Description = __converter.ChangeType<System.String>(objDefaultValueDescription);
                        else
                            Description = null; // Attribute does not exist (see error handling convention).
                    }
                    else
                    { // No default value. Set to null value.
                        Description = null; // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                // IsSortSource is taken directly when the store already holds a bool; any other
                // non-null value is converted with ChangeType<bool>.
                object objValueIsSortSource = __store.GetPropertyObject("IsSortSource");
                // Load property.
                if (objValueIsSortSource != null)
                {
                    if (objValueIsSortSource is System.Boolean typedValueIsSortSource)
                        IsSortSource = typedValueIsSortSource;
                    else
                        IsSortSource = __converter.ChangeType<System.Boolean>(objValueIsSortSource);
                }
                else
                { // Set to default value if exists.
                    // Unlike the string properties, a default that exists but is null assigns
                    // nothing here, so IsSortSource keeps whatever value it had before loading.
                    if (this is IPropertyDefault propDefault && propDefault.HasDefaultValue("IsSortSource"))
                    {
                        object objDefaultValueIsSortSource = propDefault.GetDefaultValue("IsSortSource");

                        if (objDefaultValueIsSortSource is System.Boolean typedDefaultValueIsSortSource)
                            IsSortSource = typedDefaultValueIsSortSource;
                        else if(objDefaultValueIsSortSource != null)
                            IsSortSource = __converter.ChangeType<System.Boolean>(objDefaultValueIsSortSource);
                    }
                    else
                    { // No default value. Set to null value.
                        // With no default, the value comes from the converter's CreateType for
                        // Boolean. The unboxing cast requires that result to be a boxed bool: null
                        // would throw NullReferenceException and any other type would throw
                        // InvalidCastException.
                        IsSortSource = (System.Boolean)__converter.CreateType(typeof(System.Boolean)); // Attribute does not exist (see error handling convention).
                    }
                }
            }
            {
                // A missing entry, or one that is not an ImmutableSearchTree, becomes null through
                // the as-cast. The Empty tree is then used in its place, so the Overrides items
                // are still loaded, just from an empty tree.
                ImmutableSearchTree<string, object> proxy = __store.GetPropertyObject("Overrides") as ImmutableSearchTree<string, object>;
                if (Overrides != null)
                {
                    // Wraps the subtree in a temporary AnalysisChannelProperties named "Overrides"
                    // and hands it the existing collection. The items are loaded into that
                    // collection because Overrides itself cannot be reassigned.
                    AnalysisChannelProperties nestedProperties = new AnalysisChannelProperties("Overrides", proxy ?? ImmutableSearchTree<string, object>.Empty);
                    nestedProperties.LoadRecord(Overrides, __converter, __factory);
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
