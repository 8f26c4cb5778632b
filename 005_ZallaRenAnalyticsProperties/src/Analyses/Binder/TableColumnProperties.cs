/*
 * Holds a table column's width as a GridLength that defaults to auto, on top of the
 * ordered-channel base. ApplyTo copies the width to another TableColumnProperties under an
 * optional filter, and LoadRecordFromStoreGenerated reads it from a store. The
 * ApplyVariablesGenerated method, registered by the static constructor, applies only the base
 * class's variables.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
    public partial class TableColumnProperties : OrderedChannelPropertiesBase
    {
        /// <summary>
        /// Starts as GridLength.Auto so a new instance agrees with the attribute Default "auto".
        /// </summary>
        private GridLength m_width = GridLength.Auto;

        [ManuscriptProperty("Width", Default = "auto")]
        public GridLength Width
        {
            get { return m_width; }
            set { UpdateProperty(ref m_width, value); }
        }
    }

    public partial class TableColumnProperties
    {
        static TableColumnProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<TableColumnProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Rejects a null target and copies the base properties. It then copies Width only when the
        /// target is a TableColumnProperties and the filter is null or accepts "Width".
        /// </summary>
        public override void ApplyTo(
            OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            base.ApplyTo(target, recordFactory, filter);

            var p = target as TableColumnProperties;
            if (p == null) { return; }

            if (filter == null || filter(this, "Width")) { p.Width = Width; }
        }

        /// <summary>
        /// Only the OrderedChannelPropertiesBase variables are applied; unlike the cell type, there
        /// is no per-channel pass.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
        }
    }

    public partial class TableColumnProperties
    {
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            {
                var __value = __store.GetPropertyObject("Width");

                if (__value != null)
                {
                    if (__value is GridLength) { var __typedValue = (GridLength)__value; Width = __typedValue; }
                    else { Width = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<GridLength>(__converter, __value); }
                }
                else
                {
                    // A stored GridLength is used as is, and any other stored value goes through
                    // the converter. With nothing stored and no IPropertyDefault entry, the string
                    // "auto" is converted instead, so the result rests on the converter accepting
                    // that string.
                    if (this is IPropertyDefault __props && __props.HasDefaultValue("Width"))
                    {
                        var __value2 = __props.GetDefaultValue("Width");
                        if (__value2 is GridLength) { var __typedValue = (GridLength)__value2; Width = __typedValue; }
                        else if (__value2 != null) { Width = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<GridLength>(__converter, __value2); }
                    }
                    else { Width = ZallaRen.Common.Extensions.ConverterExtensions.ChangeType<GridLength>(__converter, "auto"); }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
