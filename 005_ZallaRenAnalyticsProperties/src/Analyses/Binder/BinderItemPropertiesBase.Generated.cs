using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Binder;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public abstract partial class BinderItemPropertiesBase
    {
        /// <summary>
        /// Runs once per closed type, so the variable handler is registered before any instance of
        /// this type or a subclass is used.
        /// </summary>
        static BinderItemPropertiesBase()
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<BinderItemPropertiesBase>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Copies all the properties from this instance to <paramref name="target"/>.
        /// </summary>
        /// <param name="target">The target object to copy the properties on to.</param>
        /// <param name="recordFactory">Source of new classes that can be stored in channels.</param>
        /// <param name="filter">An optional filter lambda that returns true if the property should be transferred to the target.
        /// Properties that are filtered out are ignored and don't cause the <see cref="NullReferenceException"/> to be thrown.</param>
        /// <remarks>
        /// As <see cref="IManuscriptConditionalApply"/> is maintained on a per property bases then for each property in the source
        /// the value in the source is only copied to the target when the property can be computed, and when the filter is null or when the filter returns true.
        /// </remarks>
        public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The base copy runs first and always, so a target of another
            // OrderedChannelPropertiesBase subtype still receives the shared properties.
            base.ApplyTo(target, recordFactory, filter);

            // A target that is not a binder item stops here. It keeps its own ItemType and Name.
            if (!(target is BinderItemPropertiesBase typedTarget))
                return;



            if (filter == null || filter.Invoke(this, nameof(ItemType)))
                typedTarget.ItemType = ItemType;
            if (filter == null || filter.Invoke(this, nameof(Name)))
                typedTarget.Name = Name;

        }

        /// <summary>
        /// Passes only the OrderedChannelPropertiesBase type to the shared helper. This type adds
        /// no variable handling for ItemType or Name.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ZallaRen.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Base properties are loaded before this type's own, matching the order ApplyTo uses.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
    
            var __propertyValue = __store.GetPropertyObject("ItemType");
            // A stored value wins. A value of another runtime type goes through the converter.
            if (__propertyValue != null)
            {
                if (__propertyValue is BinderItemType) { var tobj = (BinderItemType)__propertyValue; ItemType = tobj; }
                else { ItemType = __converter.ChangeType<BinderItemType>(__propertyValue); }
            }
            else
            {
                // With no stored value, an IPropertyDefault source is asked first. A null default
                // leaves ItemType as it was.
                if (this is IPropertyDefault __tPropertyDefaultStore && __tPropertyDefaultStore.HasDefaultValue("ItemType"))
                {
                    var __propertyDefaultValueObj = __tPropertyDefaultStore.GetDefaultValue("ItemType");
                    if (__propertyDefaultValueObj is BinderItemType) { var tobj = (BinderItemType)__propertyDefaultValueObj; ItemType = tobj; }
                    else if (__propertyDefaultValueObj != null) { ItemType = __converter.ChangeType<BinderItemType>(__propertyDefaultValueObj); }
                }
                else
                {
                    // Without a default source, the converter supplies a fresh BinderItemType.
                    ItemType = (BinderItemType)__converter.CreateType(typeof(BinderItemType));
                }
            }
    
            var __propertyValue1 = __store.GetPropertyObject("Name");
            if (__propertyValue1 != null)
            {
                if (__propertyValue1 is string) { var tobj = (string)__propertyValue1; Name = tobj; }
                else { Name = __converter.ChangeType<string>(__propertyValue1); }
            }
            else
            {
                if (this is IPropertyDefault __tPropertyDefaultStore1 && __tPropertyDefaultStore1.HasDefaultValue("Name"))
                {
                    var __propertyDefaultValueObj = __tPropertyDefaultStore1.GetDefaultValue("Name");
                    if (__propertyDefaultValueObj is string) { var tobj = (string)__propertyDefaultValueObj; Name = tobj; }
                    else if (__propertyDefaultValueObj != null) { Name = __converter.ChangeType<string>(__propertyDefaultValueObj); }
                    else { Name = null; }
                }
                else
                {
                    // Matches the attribute's Default = "" when no default source exists.
                    Name = @"";
                }
            }


            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
