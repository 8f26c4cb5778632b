/*
 * Loads the chart-template styling properties of TemplateGraphProperties from a property store,
 * one brace-scoped block per property, run top to bottom. Each block looks up a value by the
 * property's name. A value already of the target type is used directly, and any other non-null
 * value goes through the converter. A missing value falls back to the instance's own
 * IPropertyDefault default, then to a converter-created instance or a literal string. Five
 * gradient properties are built as nested records through the record factory and then merged with
 * a flat color via ApplyLegacy. The string Source properties are copied next, and a state hook is
 * notified last.
 */
#pragma warning disable 0169,0219,0105,1573,1591

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    using ZallaRen.AnalyticsProperties;
    using ZallaRen.Common.Extensions;

    public partial class TemplateGraphProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, ZallaRen.AnalyticsProperties.IPropertyDefault, ZallaRen.AnalyticsProperties.Analyses.TimeChart.IGraphTemplate, IGeneratedApplyProperties<ZallaRen.AnalyticsProperties.Analyses.TimeChart.TemplateGraphProperties>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
    {
        /// <summary>
        /// Takes a store of raw property values, a converter for type changes, and a record factory
        /// for nested records. The store and converter serve every property block, while the
        /// factory is used only by the five gradient blocks. Each block writes only its own
        /// property. The gradient blocks also re-read flat color keys such as Color from the store
        /// rather than from the property assigned earlier. Nothing here catches exceptions, so a
        /// converter or factory failure leaves properties above the failing block already set and
        /// those below it untouched.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            {
                // Reads the raw object stored under the Color key. Lookups use the exact
                // property-name string, so renaming a property without renaming its key here makes
                // the load skip the stored value and fall to defaults. A null result, whatever the
                // store's reason for it, takes the default path in the else branch.
                var Color_object = __store.GetPropertyObject("Color");
                if (Color_object != null)
                {
                    // A boxed Color is unboxed directly with no converter call. Any other non-null
                    // object, such as a color name string, goes to ChangeType<Color>, so the
                    // converter alone decides how text or other forms map to a color and whether
                    // bad input throws.
                    if (Color_object is System.Windows.Media.Color) Color = (System.Windows.Media.Color)Color_object; else Color = __converter.ChangeType<System.Windows.Media.Color>(Color_object);
                }
                else
                {
                    {
                        // The class declaration lists IPropertyDefault among its interfaces, so
                        // casting this always succeeds in this type and in any subclass. The null
                        // test therefore never skips the defaults lookup here.
                        var __st_default = this as IPropertyDefault;
                        // Defaults are consulted only when the store returned null. A stored value
                        // always wins, even one equal to the default, and HasDefaultValue is asked
                        // per name, so each property can have a default or not independently.
                        if (__st_default != null && __st_default.HasDefaultValue("Color"))
                        {
                            // GetDefaultValue returns an untyped object, so the next line repeats
                            // the same exact-type-or-convert test used for stored values.
                            var Color_defvalue = __st_default.GetDefaultValue("Color");
                            // If the registered default is itself null, neither branch assigns,
                            // and Color keeps whatever it held before this call instead of being
                            // reset. Loading into a fresh instance and into a previously loaded
                            // one can therefore give different results for the same store.
                            if (Color_defvalue is System.Windows.Media.Color) Color = (System.Windows.Media.Color)Color_defvalue; else if (Color_defvalue != null) Color = __converter.ChangeType<System.Windows.Media.Color>(Color_defvalue);
                        }
                        else {
                            // With no stored value and no registered default,
                            // CreateType(typeof(Color)) supplies the value, which is unboxed to
                            // Color. No literal fallback is involved for this property, so the
                            // result is whatever the converter creates for the type.
                            Color = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // UpColor repeats the Color sequence on its own key. An absent UpColor does not
                // inherit the Color just loaded. It goes to its own default and then to a
                // converter-created Color.
                var UpColor_object = __store.GetPropertyObject("UpColor");
                if (UpColor_object != null)
                {
                    // Example: a stored string such as "Green" fails the `is Color` test and
                    // becomes ChangeType<Color>("Green"). A stored boxed Color skips the converter
                    // entirely.
                    if (UpColor_object is System.Windows.Media.Color) UpColor = (System.Windows.Media.Color)UpColor_object; else UpColor = __converter.ChangeType<System.Windows.Media.Color>(UpColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("UpColor"))
                        {
                            var UpColor_defvalue = __st_default.GetDefaultValue("UpColor");
                            // Example: with no UpColor key and a registered default of the string
                            // "Green", HasDefaultValue is true, the exact-type test fails, the
                            // default is non-null, and UpColor receives the converter's result for
                            // that string.
                            if (UpColor_defvalue is System.Windows.Media.Color) UpColor = (System.Windows.Media.Color)UpColor_defvalue; else if (UpColor_defvalue != null) UpColor = __converter.ChangeType<System.Windows.Media.Color>(UpColor_defvalue);
                        }
                        else {
                            // The last-resort value comes from CreateType, just as for Color. Up
                            // and down colors therefore differ only through the store or
                            // registered defaults.
                            UpColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // DownColor is loaded the same way under its own key. A value stored in its native
                // Color type costs no parsing and cannot fail conversion.
                var DownColor_object = __store.GetPropertyObject("DownColor");
                if (DownColor_object != null)
                {
                    if (DownColor_object is System.Windows.Media.Color) DownColor = (System.Windows.Media.Color)DownColor_object; else DownColor = __converter.ChangeType<System.Windows.Media.Color>(DownColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("DownColor"))
                        {
                            var DownColor_defvalue = __st_default.GetDefaultValue("DownColor");
                            // A null registered default leaves DownColor unchanged, the same rule
                            // as for the other value-type properties above.
                            if (DownColor_defvalue is System.Windows.Media.Color) DownColor = (System.Windows.Media.Color)DownColor_defvalue; else if (DownColor_defvalue != null) DownColor = __converter.ChangeType<System.Windows.Media.Color>(DownColor_defvalue);
                        }
                        else {
                            // The fallback is converter-created, matching UpColor.
                            DownColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // BorderColor follows the same store-then-default-then-CreateType order under its
                // own key. It has no link to Color in this method, so it is not derived from the
                // main color when absent.
                var BorderColor_object = __store.GetPropertyObject("BorderColor");
                if (BorderColor_object != null)
                {
                    if (BorderColor_object is System.Windows.Media.Color) BorderColor = (System.Windows.Media.Color)BorderColor_object; else BorderColor = __converter.ChangeType<System.Windows.Media.Color>(BorderColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("BorderColor"))
                        {
                            var BorderColor_defvalue = __st_default.GetDefaultValue("BorderColor");
                            // Stored and default values share the rule: exact Color is unboxed,
                            // any other non-null object is converted, and null is skipped.
                            if (BorderColor_defvalue is System.Windows.Media.Color) BorderColor = (System.Windows.Media.Color)BorderColor_defvalue; else if (BorderColor_defvalue != null) BorderColor = __converter.ChangeType<System.Windows.Media.Color>(BorderColor_defvalue);
                        }
                        else {
                            // No literal fallback applies here either, so an absent BorderColor
                            // with no default is whatever CreateType yields for Color.
                            BorderColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // LineWidth is the first double-valued property. The exact-type test accepts only
                // a boxed double. A stored boxed int such as 3 fails `is double` and is routed
                // through ChangeType<double>, which avoids the invalid-cast error that unboxing an
                // int as double would raise.
                var LineWidth_object = __store.GetPropertyObject("LineWidth");
                if (LineWidth_object != null)
                {
                    // Example: a stored boxed 2.5 is unboxed to 2.5. A stored string "2.5" goes to
                    // the converter, whose culture and parsing rules decide the number.
                    if (LineWidth_object is double) LineWidth = (double)LineWidth_object; else LineWidth = __converter.ChangeType<double>(LineWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LineWidth"))
                        {
                            var LineWidth_defvalue = __st_default.GetDefaultValue("LineWidth");
                            // Example: a registered default of boxed float 1.5f is not a boxed
                            // double, so it passes through ChangeType<double> rather than being
                            // unboxed.
                            if (LineWidth_defvalue is double) LineWidth = (double)LineWidth_defvalue; else if (LineWidth_defvalue != null) LineWidth = __converter.ChangeType<double>(LineWidth_defvalue);
                        }
                        else {
                            // Without a store value or default, the width is
                            // CreateType(typeof(double)) unboxed. No numeric literal is used for
                            // this property.
                            LineWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // BorderWidth is a separate double with the same three-step load. It does not fall
                // back to LineWidth.
                var BorderWidth_object = __store.GetPropertyObject("BorderWidth");
                if (BorderWidth_object != null)
                {
                    if (BorderWidth_object is double) BorderWidth = (double)BorderWidth_object; else BorderWidth = __converter.ChangeType<double>(BorderWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("BorderWidth"))
                        {
                            var BorderWidth_defvalue = __st_default.GetDefaultValue("BorderWidth");
                            // A null default leaves BorderWidth at its previous value, since only
                            // non-null defaults are assigned.
                            if (BorderWidth_defvalue is double) BorderWidth = (double)BorderWidth_defvalue; else if (BorderWidth_defvalue != null) BorderWidth = __converter.ChangeType<double>(BorderWidth_defvalue);
                        }
                        else {
                            // The final fallback comes from the converter-created double, as for
                            // LineWidth.
                            BorderWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // LineDashStyle is an enum from the Analyses namespace. A stored value of that
                // enum type is unboxed directly, while a stored name string or number goes to
                // ChangeType<LineDashStyle>. Which of those forms are accepted depends on the
                // converter.
                var LineDashStyle_object = __store.GetPropertyObject("LineDashStyle");
                if (LineDashStyle_object != null)
                {
                    if (LineDashStyle_object is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) LineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)LineDashStyle_object; else LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(LineDashStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LineDashStyle"))
                        {
                            var LineDashStyle_defvalue = __st_default.GetDefaultValue("LineDashStyle");
                            // Defaults follow the same rule: an enum value is unboxed, other
                            // non-null objects are converted, and null leaves the previous style
                            // in place.
                            if (LineDashStyle_defvalue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) LineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)LineDashStyle_defvalue; else if (LineDashStyle_defvalue != null) LineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(LineDashStyle_defvalue);
                        }
                        else {
                            // The last resort is CreateType for the enum type, unboxed. A result
                            // outside the enum's named members would still be stored, since C#
                            // enums accept any value of their underlying type.
                            LineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) __converter.CreateType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle));}}
                }}
            {
                // MarkerStyle uses the enum from the Common.Enums namespace, a different type from
                // LineDashStyle. Values meant for one are therefore not unboxed as the other and
                // go through the converter.
                var MarkerStyle_object = __store.GetPropertyObject("MarkerStyle");
                if (MarkerStyle_object != null)
                {
                    if (MarkerStyle_object is ZallaRen.Common.Enums.MarkerStyle) MarkerStyle = (ZallaRen.Common.Enums.MarkerStyle)MarkerStyle_object; else MarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(MarkerStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("MarkerStyle"))
                        {
                            var MarkerStyle_defvalue = __st_default.GetDefaultValue("MarkerStyle");
                            // The same three-way rule applies to a registered MarkerStyle default:
                            // unbox, convert, or skip on null.
                            if (MarkerStyle_defvalue is ZallaRen.Common.Enums.MarkerStyle) MarkerStyle = (ZallaRen.Common.Enums.MarkerStyle)MarkerStyle_defvalue; else if (MarkerStyle_defvalue != null) MarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(MarkerStyle_defvalue);
                        }
                        else {
                            // With neither store nor default, the style is converter-created for
                            // the enum type.
                            MarkerStyle = (ZallaRen.Common.Enums.MarkerStyle) __converter.CreateType(typeof(ZallaRen.Common.Enums.MarkerStyle));}}
                }}
            {
                // MarkerColor is read from its own key and does not fall back to Color when
                // absent. Its own default, or CreateType, fills it instead.
                var MarkerColor_object = __store.GetPropertyObject("MarkerColor");
                if (MarkerColor_object != null)
                {
                    if (MarkerColor_object is System.Windows.Media.Color) MarkerColor = (System.Windows.Media.Color)MarkerColor_object; else MarkerColor = __converter.ChangeType<System.Windows.Media.Color>(MarkerColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("MarkerColor"))
                        {
                            var MarkerColor_defvalue = __st_default.GetDefaultValue("MarkerColor");
                            // A registered default that is a Color string rather than a boxed
                            // Color is converted, like a stored string.
                            if (MarkerColor_defvalue is System.Windows.Media.Color) MarkerColor = (System.Windows.Media.Color)MarkerColor_defvalue; else if (MarkerColor_defvalue != null) MarkerColor = __converter.ChangeType<System.Windows.Media.Color>(MarkerColor_defvalue);
                        }
                        else {
                            // The fallback matches the other converter-created colors.
                            MarkerColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // MarkerSize is a double loaded like LineWidth. Example: a stored boxed long 8 is
                // not a boxed double and goes through ChangeType<double>.
                var MarkerSize_object = __store.GetPropertyObject("MarkerSize");
                if (MarkerSize_object != null)
                {
                    if (MarkerSize_object is double) MarkerSize = (double)MarkerSize_object; else MarkerSize = __converter.ChangeType<double>(MarkerSize_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("MarkerSize"))
                        {
                            var MarkerSize_defvalue = __st_default.GetDefaultValue("MarkerSize");
                            // A null default keeps the previous MarkerSize, so reloading a used
                            // instance can retain an older size.
                            if (MarkerSize_defvalue is double) MarkerSize = (double)MarkerSize_defvalue; else if (MarkerSize_defvalue != null) MarkerSize = __converter.ChangeType<double>(MarkerSize_defvalue);
                        }
                        else {
                            // The last-resort size is CreateType(typeof(double)) unboxed.
                            MarkerSize = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // The forecast group starts here and mirrors the colors and widths above under
                // separate keys. No forecast property falls back to its non-forecast counterpart
                // in this method.
                var ForecastColor_object = __store.GetPropertyObject("ForecastColor");
                if (ForecastColor_object != null)
                {
                    if (ForecastColor_object is System.Windows.Media.Color) ForecastColor = (System.Windows.Media.Color)ForecastColor_object; else ForecastColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastColor"))
                        {
                            var ForecastColor_defvalue = __st_default.GetDefaultValue("ForecastColor");
                            // Registered defaults for ForecastColor are used before the literal
                            // below. The literal applies only when HasDefaultValue is false.
                            if (ForecastColor_defvalue is System.Windows.Media.Color) ForecastColor = (System.Windows.Media.Color)ForecastColor_defvalue; else if (ForecastColor_defvalue != null) ForecastColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastColor_defvalue);
                        }
                        else {
                            // Unlike the earlier colors, the final fallback is the string "White"
                            // passed to ChangeType<Color> rather than CreateType, so the value
                            // depends on the converter parsing that name. The same literal is the
                            // legacy fallback in the ForecastGradientColor block, which keeps the
                            // two consistent when nothing is stored.
                            ForecastColor = __converter.ChangeType<System.Windows.Media.Color>("White");}}
                }}
            {
                // ForecastUpColor is independent of UpColor. An absent key here uses only its own
                // default or a converter-created Color, never the loaded UpColor.
                var ForecastUpColor_object = __store.GetPropertyObject("ForecastUpColor");
                if (ForecastUpColor_object != null)
                {
                    if (ForecastUpColor_object is System.Windows.Media.Color) ForecastUpColor = (System.Windows.Media.Color)ForecastUpColor_object; else ForecastUpColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastUpColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastUpColor"))
                        {
                            var ForecastUpColor_defvalue = __st_default.GetDefaultValue("ForecastUpColor");
                            if (ForecastUpColor_defvalue is System.Windows.Media.Color) ForecastUpColor = (System.Windows.Media.Color)ForecastUpColor_defvalue; else if (ForecastUpColor_defvalue != null) ForecastUpColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastUpColor_defvalue);
                        }
                        else {
                            // Falls back through CreateType, not through the "White" literal used
                            // for ForecastColor.
                            ForecastUpColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // ForecastDownColor is loaded from its own key with the same rules as DownColor.
                var ForecastDownColor_object = __store.GetPropertyObject("ForecastDownColor");
                if (ForecastDownColor_object != null)
                {
                    if (ForecastDownColor_object is System.Windows.Media.Color) ForecastDownColor = (System.Windows.Media.Color)ForecastDownColor_object; else ForecastDownColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastDownColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastDownColor"))
                        {
                            var ForecastDownColor_defvalue = __st_default.GetDefaultValue("ForecastDownColor");
                            if (ForecastDownColor_defvalue is System.Windows.Media.Color) ForecastDownColor = (System.Windows.Media.Color)ForecastDownColor_defvalue; else if (ForecastDownColor_defvalue != null) ForecastDownColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastDownColor_defvalue);
                        }
                        else {
                            // Converter-created fallback, as for ForecastUpColor.
                            ForecastDownColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // ForecastBorderColor mirrors BorderColor under a separate key.
                var ForecastBorderColor_object = __store.GetPropertyObject("ForecastBorderColor");
                if (ForecastBorderColor_object != null)
                {
                    if (ForecastBorderColor_object is System.Windows.Media.Color) ForecastBorderColor = (System.Windows.Media.Color)ForecastBorderColor_object; else ForecastBorderColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastBorderColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastBorderColor"))
                        {
                            var ForecastBorderColor_defvalue = __st_default.GetDefaultValue("ForecastBorderColor");
                            if (ForecastBorderColor_defvalue is System.Windows.Media.Color) ForecastBorderColor = (System.Windows.Media.Color)ForecastBorderColor_defvalue; else if (ForecastBorderColor_defvalue != null) ForecastBorderColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastBorderColor_defvalue);
                        }
                        else {
                            // No literal is used, so an unset forecast border color is whatever
                            // CreateType yields for Color.
                            ForecastBorderColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // ForecastLineWidth is a double with the same exact-type test. A boxed int or a
                // string goes through the converter.
                var ForecastLineWidth_object = __store.GetPropertyObject("ForecastLineWidth");
                if (ForecastLineWidth_object != null)
                {
                    if (ForecastLineWidth_object is double) ForecastLineWidth = (double)ForecastLineWidth_object; else ForecastLineWidth = __converter.ChangeType<double>(ForecastLineWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastLineWidth"))
                        {
                            var ForecastLineWidth_defvalue = __st_default.GetDefaultValue("ForecastLineWidth");
                            if (ForecastLineWidth_defvalue is double) ForecastLineWidth = (double)ForecastLineWidth_defvalue; else if (ForecastLineWidth_defvalue != null) ForecastLineWidth = __converter.ChangeType<double>(ForecastLineWidth_defvalue);
                        }
                        else {
                            // CreateType supplies the width when nothing is stored or registered.
                            ForecastLineWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // ForecastBorderWidth is loaded independently of BorderWidth and
                // ForecastLineWidth.
                var ForecastBorderWidth_object = __store.GetPropertyObject("ForecastBorderWidth");
                if (ForecastBorderWidth_object != null)
                {
                    if (ForecastBorderWidth_object is double) ForecastBorderWidth = (double)ForecastBorderWidth_object; else ForecastBorderWidth = __converter.ChangeType<double>(ForecastBorderWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastBorderWidth"))
                        {
                            var ForecastBorderWidth_defvalue = __st_default.GetDefaultValue("ForecastBorderWidth");
                            if (ForecastBorderWidth_defvalue is double) ForecastBorderWidth = (double)ForecastBorderWidth_defvalue; else if (ForecastBorderWidth_defvalue != null) ForecastBorderWidth = __converter.ChangeType<double>(ForecastBorderWidth_defvalue);
                        }
                        else {
                            // Converter-created double fallback.
                            ForecastBorderWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // ForecastLineDashStyle uses the same Analyses enum as LineDashStyle, so values
                // stored in that enum type are unboxed directly.
                var ForecastLineDashStyle_object = __store.GetPropertyObject("ForecastLineDashStyle");
                if (ForecastLineDashStyle_object != null)
                {
                    if (ForecastLineDashStyle_object is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) ForecastLineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)ForecastLineDashStyle_object; else ForecastLineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(ForecastLineDashStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastLineDashStyle"))
                        {
                            var ForecastLineDashStyle_defvalue = __st_default.GetDefaultValue("ForecastLineDashStyle");
                            if (ForecastLineDashStyle_defvalue is ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) ForecastLineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle)ForecastLineDashStyle_defvalue; else if (ForecastLineDashStyle_defvalue != null) ForecastLineDashStyle = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.LineDashStyle>(ForecastLineDashStyle_defvalue);
                        }
                        else {
                            // Falls back to CreateType for the enum type.
                            ForecastLineDashStyle = (ZallaRen.AnalyticsProperties.Analyses.LineDashStyle) __converter.CreateType(typeof(ZallaRen.AnalyticsProperties.Analyses.LineDashStyle));}}
                }}
            {
                // ForecastMarkerStyle uses the Common.Enums marker enum, read from its own key.
                var ForecastMarkerStyle_object = __store.GetPropertyObject("ForecastMarkerStyle");
                if (ForecastMarkerStyle_object != null)
                {
                    if (ForecastMarkerStyle_object is ZallaRen.Common.Enums.MarkerStyle) ForecastMarkerStyle = (ZallaRen.Common.Enums.MarkerStyle)ForecastMarkerStyle_object; else ForecastMarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(ForecastMarkerStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastMarkerStyle"))
                        {
                            var ForecastMarkerStyle_defvalue = __st_default.GetDefaultValue("ForecastMarkerStyle");
                            if (ForecastMarkerStyle_defvalue is ZallaRen.Common.Enums.MarkerStyle) ForecastMarkerStyle = (ZallaRen.Common.Enums.MarkerStyle)ForecastMarkerStyle_defvalue; else if (ForecastMarkerStyle_defvalue != null) ForecastMarkerStyle = __converter.ChangeType<ZallaRen.Common.Enums.MarkerStyle>(ForecastMarkerStyle_defvalue);
                        }
                        else {
                            // Converter-created enum fallback when no default is registered.
                            ForecastMarkerStyle = (ZallaRen.Common.Enums.MarkerStyle) __converter.CreateType(typeof(ZallaRen.Common.Enums.MarkerStyle));}}
                }}
            {
                // ForecastMarkerColor is loaded independently of MarkerColor and ForecastColor.
                var ForecastMarkerColor_object = __store.GetPropertyObject("ForecastMarkerColor");
                if (ForecastMarkerColor_object != null)
                {
                    if (ForecastMarkerColor_object is System.Windows.Media.Color) ForecastMarkerColor = (System.Windows.Media.Color)ForecastMarkerColor_object; else ForecastMarkerColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastMarkerColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastMarkerColor"))
                        {
                            var ForecastMarkerColor_defvalue = __st_default.GetDefaultValue("ForecastMarkerColor");
                            if (ForecastMarkerColor_defvalue is System.Windows.Media.Color) ForecastMarkerColor = (System.Windows.Media.Color)ForecastMarkerColor_defvalue; else if (ForecastMarkerColor_defvalue != null) ForecastMarkerColor = __converter.ChangeType<System.Windows.Media.Color>(ForecastMarkerColor_defvalue);
                        }
                        else {
                            // Converter-created Color fallback.
                            ForecastMarkerColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // ForecastMarkerSize is the last forecast scalar. It is a double with the same
                // unbox-or-convert rule.
                var ForecastMarkerSize_object = __store.GetPropertyObject("ForecastMarkerSize");
                if (ForecastMarkerSize_object != null)
                {
                    if (ForecastMarkerSize_object is double) ForecastMarkerSize = (double)ForecastMarkerSize_object; else ForecastMarkerSize = __converter.ChangeType<double>(ForecastMarkerSize_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastMarkerSize"))
                        {
                            var ForecastMarkerSize_defvalue = __st_default.GetDefaultValue("ForecastMarkerSize");
                            if (ForecastMarkerSize_defvalue is double) ForecastMarkerSize = (double)ForecastMarkerSize_defvalue; else if (ForecastMarkerSize_defvalue != null) ForecastMarkerSize = __converter.ChangeType<double>(ForecastMarkerSize_defvalue);
                        }
                        else {
                            // CreateType supplies the size when neither store nor default has one.
                            ForecastMarkerSize = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // The legend-label group starts here. LegendLabelBackgroundColor is read first as
                // a flat Color. The same key is read again later by the LegendLabelBackground
                // gradient block for its legacy merge. Both reads take the raw store value, so
                // they see the same stored object.
                var LegendLabelBackgroundColor_object = __store.GetPropertyObject("LegendLabelBackgroundColor");
                if (LegendLabelBackgroundColor_object != null)
                {
                    if (LegendLabelBackgroundColor_object is System.Windows.Media.Color) LegendLabelBackgroundColor = (System.Windows.Media.Color)LegendLabelBackgroundColor_object; else LegendLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelBackgroundColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelBackgroundColor"))
                        {
                            var LegendLabelBackgroundColor_defvalue = __st_default.GetDefaultValue("LegendLabelBackgroundColor");
                            // A null default is skipped, keeping the previous background color.
                            if (LegendLabelBackgroundColor_defvalue is System.Windows.Media.Color) LegendLabelBackgroundColor = (System.Windows.Media.Color)LegendLabelBackgroundColor_defvalue; else if (LegendLabelBackgroundColor_defvalue != null) LegendLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelBackgroundColor_defvalue);
                        }
                        else {
                            // The fallback is a fixed hexadecimal color string parsed by
                            // ChangeType<Color>. The identical string is also the gradient
                            // fallback and the legacy-color fallback in the LegendLabelBackground
                            // block. Changing one copy alone would make the flat and gradient
                            // fallbacks disagree.
                            LegendLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#40C0C0C0");}}
                }}
            {
                // LegendLabelTextColor loads under its own key with the same unbox-or-convert
                // rule.
                var LegendLabelTextColor_object = __store.GetPropertyObject("LegendLabelTextColor");
                if (LegendLabelTextColor_object != null)
                {
                    if (LegendLabelTextColor_object is System.Windows.Media.Color) LegendLabelTextColor = (System.Windows.Media.Color)LegendLabelTextColor_object; else LegendLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelTextColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelTextColor"))
                        {
                            var LegendLabelTextColor_defvalue = __st_default.GetDefaultValue("LegendLabelTextColor");
                            if (LegendLabelTextColor_defvalue is System.Windows.Media.Color) LegendLabelTextColor = (System.Windows.Media.Color)LegendLabelTextColor_defvalue; else if (LegendLabelTextColor_defvalue != null) LegendLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelTextColor_defvalue);
                        }
                        else {
                            // The last-resort text color is the string "Black" converted by
                            // ChangeType<Color>, not a CreateType result.
                            LegendLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>("Black");}}
                }}
            {
                // LegendLabelFontFamily is the first reference-typed property, so its handling
                // differs from the value-type blocks.
                var LegendLabelFontFamily_object = __store.GetPropertyObject("LegendLabelFontFamily");
                if (LegendLabelFontFamily_object != null)
                {
                    // FontFamily is a class, so the test uses `as` instead of `is` plus unboxing.
                    // A non-null object that is not a FontFamily, such as a family-name string, is
                    // handed to ChangeType<FontFamily>.
                    var __as_System_Windows_Media_FontFamily = LegendLabelFontFamily_object as System.Windows.Media.FontFamily; if (__as_System_Windows_Media_FontFamily != null) LegendLabelFontFamily = __as_System_Windows_Media_FontFamily; else LegendLabelFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(LegendLabelFontFamily_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelFontFamily"))
                        {
                            var LegendLabelFontFamily_defvalue = __st_default.GetDefaultValue("LegendLabelFontFamily");
                            // Unlike the value-type blocks, a null registered default is assigned
                            // explicitly as null rather than leaving the previous family in place.
                            // Every path through this block therefore assigns the property.
                            var __as_System_Windows_Media_FontFamily = LegendLabelFontFamily_defvalue as System.Windows.Media.FontFamily; if (__as_System_Windows_Media_FontFamily != null) LegendLabelFontFamily = __as_System_Windows_Media_FontFamily; else if (LegendLabelFontFamily_defvalue != null) LegendLabelFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(LegendLabelFontFamily_defvalue); else LegendLabelFontFamily = null;}
                        else {
                            // With no default, the family is set to null rather than created, so a
                            // loaded template can carry a null legend font family.
                            LegendLabelFontFamily = null;}}
                }}
            {
                // LegendLabelFontSize is a double with the usual exact-type test. A stored boxed
                // int 14 is converted, not unboxed.
                var LegendLabelFontSize_object = __store.GetPropertyObject("LegendLabelFontSize");
                if (LegendLabelFontSize_object != null)
                {
                    if (LegendLabelFontSize_object is double) LegendLabelFontSize = (double)LegendLabelFontSize_object; else LegendLabelFontSize = __converter.ChangeType<double>(LegendLabelFontSize_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelFontSize"))
                        {
                            var LegendLabelFontSize_defvalue = __st_default.GetDefaultValue("LegendLabelFontSize");
                            if (LegendLabelFontSize_defvalue is double) LegendLabelFontSize = (double)LegendLabelFontSize_defvalue; else if (LegendLabelFontSize_defvalue != null) LegendLabelFontSize = __converter.ChangeType<double>(LegendLabelFontSize_defvalue);
                        }
                        else {
                            // The fallback is the string "12" passed to ChangeType<double>, so the
                            // number actually stored depends on how the converter parses that
                            // text.
                            LegendLabelFontSize = __converter.ChangeType<double>("12");}}
                }}
            {
                // LegendLabelFontStyle is the WPF FontStyle struct.
                var LegendLabelFontStyle_object = __store.GetPropertyObject("LegendLabelFontStyle");
                if (LegendLabelFontStyle_object != null)
                {
                    // A stored FontStyle is unboxed. Text such as a style name goes to
                    // ChangeType<FontStyle>, so the converter decides the accepted spellings.
                    if (LegendLabelFontStyle_object is System.Windows.FontStyle) LegendLabelFontStyle = (System.Windows.FontStyle)LegendLabelFontStyle_object; else LegendLabelFontStyle = __converter.ChangeType<System.Windows.FontStyle>(LegendLabelFontStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelFontStyle"))
                        {
                            var LegendLabelFontStyle_defvalue = __st_default.GetDefaultValue("LegendLabelFontStyle");
                            if (LegendLabelFontStyle_defvalue is System.Windows.FontStyle) LegendLabelFontStyle = (System.Windows.FontStyle)LegendLabelFontStyle_defvalue; else if (LegendLabelFontStyle_defvalue != null) LegendLabelFontStyle = __converter.ChangeType<System.Windows.FontStyle>(LegendLabelFontStyle_defvalue);
                        }
                        else {
                            // No literal here. The style is whatever CreateType returns for
                            // FontStyle, unboxed.
                            LegendLabelFontStyle = (System.Windows.FontStyle) __converter.CreateType(typeof(System.Windows.FontStyle));}}
                }}
            {
                // LegendLabelFontWeight is the WPF FontWeight struct, loaded by the same
                // unbox-or-convert rule.
                var LegendLabelFontWeight_object = __store.GetPropertyObject("LegendLabelFontWeight");
                if (LegendLabelFontWeight_object != null)
                {
                    if (LegendLabelFontWeight_object is System.Windows.FontWeight) LegendLabelFontWeight = (System.Windows.FontWeight)LegendLabelFontWeight_object; else LegendLabelFontWeight = __converter.ChangeType<System.Windows.FontWeight>(LegendLabelFontWeight_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelFontWeight"))
                        {
                            var LegendLabelFontWeight_defvalue = __st_default.GetDefaultValue("LegendLabelFontWeight");
                            if (LegendLabelFontWeight_defvalue is System.Windows.FontWeight) LegendLabelFontWeight = (System.Windows.FontWeight)LegendLabelFontWeight_defvalue; else if (LegendLabelFontWeight_defvalue != null) LegendLabelFontWeight = __converter.ChangeType<System.Windows.FontWeight>(LegendLabelFontWeight_defvalue);
                        }
                        else {
                            // The fallback weight is converter-created for FontWeight.
                            LegendLabelFontWeight = (System.Windows.FontWeight) __converter.CreateType(typeof(System.Windows.FontWeight));}}
                }}
            {
                // LegendLabelFontStretch is the WPF FontStretch struct, loaded like the weight.
                var LegendLabelFontStretch_object = __store.GetPropertyObject("LegendLabelFontStretch");
                if (LegendLabelFontStretch_object != null)
                {
                    if (LegendLabelFontStretch_object is System.Windows.FontStretch) LegendLabelFontStretch = (System.Windows.FontStretch)LegendLabelFontStretch_object; else LegendLabelFontStretch = __converter.ChangeType<System.Windows.FontStretch>(LegendLabelFontStretch_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelFontStretch"))
                        {
                            var LegendLabelFontStretch_defvalue = __st_default.GetDefaultValue("LegendLabelFontStretch");
                            if (LegendLabelFontStretch_defvalue is System.Windows.FontStretch) LegendLabelFontStretch = (System.Windows.FontStretch)LegendLabelFontStretch_defvalue; else if (LegendLabelFontStretch_defvalue != null) LegendLabelFontStretch = __converter.ChangeType<System.Windows.FontStretch>(LegendLabelFontStretch_defvalue);
                        }
                        else {
                            // The fallback stretch is converter-created.
                            LegendLabelFontStretch = (System.Windows.FontStretch) __converter.CreateType(typeof(System.Windows.FontStretch));}}
                }}
            {
                // LegendLabelBorderColor loads independently of BorderColor and
                // ForecastBorderColor.
                var LegendLabelBorderColor_object = __store.GetPropertyObject("LegendLabelBorderColor");
                if (LegendLabelBorderColor_object != null)
                {
                    if (LegendLabelBorderColor_object is System.Windows.Media.Color) LegendLabelBorderColor = (System.Windows.Media.Color)LegendLabelBorderColor_object; else LegendLabelBorderColor = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelBorderColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelBorderColor"))
                        {
                            var LegendLabelBorderColor_defvalue = __st_default.GetDefaultValue("LegendLabelBorderColor");
                            if (LegendLabelBorderColor_defvalue is System.Windows.Media.Color) LegendLabelBorderColor = (System.Windows.Media.Color)LegendLabelBorderColor_defvalue; else if (LegendLabelBorderColor_defvalue != null) LegendLabelBorderColor = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelBorderColor_defvalue);
                        }
                        else {
                            // The CreateType fallback differs from the background and text colors
                            // of this group, which have literal fallbacks.
                            LegendLabelBorderColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // LegendLabelBorderWidth is a double loaded from its own key.
                var LegendLabelBorderWidth_object = __store.GetPropertyObject("LegendLabelBorderWidth");
                if (LegendLabelBorderWidth_object != null)
                {
                    if (LegendLabelBorderWidth_object is double) LegendLabelBorderWidth = (double)LegendLabelBorderWidth_object; else LegendLabelBorderWidth = __converter.ChangeType<double>(LegendLabelBorderWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelBorderWidth"))
                        {
                            var LegendLabelBorderWidth_defvalue = __st_default.GetDefaultValue("LegendLabelBorderWidth");
                            if (LegendLabelBorderWidth_defvalue is double) LegendLabelBorderWidth = (double)LegendLabelBorderWidth_defvalue; else if (LegendLabelBorderWidth_defvalue != null) LegendLabelBorderWidth = __converter.ChangeType<double>(LegendLabelBorderWidth_defvalue);
                        }
                        else {
                            // Converter-created double fallback.
                            LegendLabelBorderWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // LegendLabelBorderRounding is the first bool property.
                var LegendLabelBorderRounding_object = __store.GetPropertyObject("LegendLabelBorderRounding");
                if (LegendLabelBorderRounding_object != null)
                {
                    // Only a boxed bool is unboxed. A stored string "true" or a boxed int 1 is not
                    // a boxed bool and is left to ChangeType<bool>, which decides whether such
                    // forms are accepted.
                    if (LegendLabelBorderRounding_object is bool) LegendLabelBorderRounding = (bool)LegendLabelBorderRounding_object; else LegendLabelBorderRounding = __converter.ChangeType<bool>(LegendLabelBorderRounding_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelBorderRounding"))
                        {
                            var LegendLabelBorderRounding_defvalue = __st_default.GetDefaultValue("LegendLabelBorderRounding");
                            if (LegendLabelBorderRounding_defvalue is bool) LegendLabelBorderRounding = (bool)LegendLabelBorderRounding_defvalue; else if (LegendLabelBorderRounding_defvalue != null) LegendLabelBorderRounding = __converter.ChangeType<bool>(LegendLabelBorderRounding_defvalue);
                        }
                        else {
                            // With nothing stored or registered, the flag is
                            // CreateType(typeof(bool)) unboxed.
                            LegendLabelBorderRounding = (bool) __converter.CreateType(typeof(bool));}}
                }}
            {
                // LegendLabelMargin is a single double, not a WPF Thickness, so only a scalar can
                // be stored for it.
                var LegendLabelMargin_object = __store.GetPropertyObject("LegendLabelMargin");
                if (LegendLabelMargin_object != null)
                {
                    if (LegendLabelMargin_object is double) LegendLabelMargin = (double)LegendLabelMargin_object; else LegendLabelMargin = __converter.ChangeType<double>(LegendLabelMargin_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelMargin"))
                        {
                            var LegendLabelMargin_defvalue = __st_default.GetDefaultValue("LegendLabelMargin");
                            if (LegendLabelMargin_defvalue is double) LegendLabelMargin = (double)LegendLabelMargin_defvalue; else if (LegendLabelMargin_defvalue != null) LegendLabelMargin = __converter.ChangeType<double>(LegendLabelMargin_defvalue);
                        }
                        else {
                            // Converter-created double fallback closes the legend-label group.
                            LegendLabelMargin = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // The value-label group repeats the legend-label layout under its own keys.
                // ValueLabelBackgroundColor is also re-read later by the ValueLabelBackground
                // gradient block for its legacy merge.
                var ValueLabelBackgroundColor_object = __store.GetPropertyObject("ValueLabelBackgroundColor");
                if (ValueLabelBackgroundColor_object != null)
                {
                    if (ValueLabelBackgroundColor_object is System.Windows.Media.Color) ValueLabelBackgroundColor = (System.Windows.Media.Color)ValueLabelBackgroundColor_object; else ValueLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelBackgroundColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelBackgroundColor"))
                        {
                            var ValueLabelBackgroundColor_defvalue = __st_default.GetDefaultValue("ValueLabelBackgroundColor");
                            // A null registered default leaves ValueLabelBackgroundColor
                            // unchanged.
                            if (ValueLabelBackgroundColor_defvalue is System.Windows.Media.Color) ValueLabelBackgroundColor = (System.Windows.Media.Color)ValueLabelBackgroundColor_defvalue; else if (ValueLabelBackgroundColor_defvalue != null) ValueLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelBackgroundColor_defvalue);
                        }
                        else {
                            // The same hexadecimal literal as the legend background is converted
                            // here. It is repeated as both fallbacks in the ValueLabelBackground
                            // gradient block.
                            ValueLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#40C0C0C0");}}
                }}
            {
                // ValueLabelTextColor is loaded independently of LegendLabelTextColor.
                var ValueLabelTextColor_object = __store.GetPropertyObject("ValueLabelTextColor");
                if (ValueLabelTextColor_object != null)
                {
                    if (ValueLabelTextColor_object is System.Windows.Media.Color) ValueLabelTextColor = (System.Windows.Media.Color)ValueLabelTextColor_object; else ValueLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelTextColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelTextColor"))
                        {
                            var ValueLabelTextColor_defvalue = __st_default.GetDefaultValue("ValueLabelTextColor");
                            if (ValueLabelTextColor_defvalue is System.Windows.Media.Color) ValueLabelTextColor = (System.Windows.Media.Color)ValueLabelTextColor_defvalue; else if (ValueLabelTextColor_defvalue != null) ValueLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelTextColor_defvalue);
                        }
                        else {
                            // Falls back to the converted string "Black", as for the legend text
                            // color.
                            ValueLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>("Black");}}
                }}
            {
                // ValueLabelFontFamily is a reference type handled with `as`, like the legend font
                // family.
                var ValueLabelFontFamily_object = __store.GetPropertyObject("ValueLabelFontFamily");
                if (ValueLabelFontFamily_object != null)
                {
                    // A non-FontFamily object such as a name string is converted. A FontFamily
                    // instance is assigned directly.
                    var __as_System_Windows_Media_FontFamily = ValueLabelFontFamily_object as System.Windows.Media.FontFamily; if (__as_System_Windows_Media_FontFamily != null) ValueLabelFontFamily = __as_System_Windows_Media_FontFamily; else ValueLabelFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(ValueLabelFontFamily_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelFontFamily"))
                        {
                            var ValueLabelFontFamily_defvalue = __st_default.GetDefaultValue("ValueLabelFontFamily");
                            // A null default is assigned as null, so this property is always
                            // overwritten whether or not a default exists.
                            var __as_System_Windows_Media_FontFamily = ValueLabelFontFamily_defvalue as System.Windows.Media.FontFamily; if (__as_System_Windows_Media_FontFamily != null) ValueLabelFontFamily = __as_System_Windows_Media_FontFamily; else if (ValueLabelFontFamily_defvalue != null) ValueLabelFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(ValueLabelFontFamily_defvalue); else ValueLabelFontFamily = null;}
                        else {
                            // No default means a null family, not a created one.
                            ValueLabelFontFamily = null;}}
                }}
            {
                // ValueLabelFontSize is a double. Example: stored boxed 10.0 is unboxed to 10.0,
                // while stored "10" is converted.
                var ValueLabelFontSize_object = __store.GetPropertyObject("ValueLabelFontSize");
                if (ValueLabelFontSize_object != null)
                {
                    if (ValueLabelFontSize_object is double) ValueLabelFontSize = (double)ValueLabelFontSize_object; else ValueLabelFontSize = __converter.ChangeType<double>(ValueLabelFontSize_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelFontSize"))
                        {
                            var ValueLabelFontSize_defvalue = __st_default.GetDefaultValue("ValueLabelFontSize");
                            if (ValueLabelFontSize_defvalue is double) ValueLabelFontSize = (double)ValueLabelFontSize_defvalue; else if (ValueLabelFontSize_defvalue != null) ValueLabelFontSize = __converter.ChangeType<double>(ValueLabelFontSize_defvalue);
                        }
                        else {
                            // The fallback is ChangeType<double> applied to the string "12",
                            // matching the legend and axis label sizes.
                            ValueLabelFontSize = __converter.ChangeType<double>("12");}}
                }}
            {
                // ValueLabelFontStyle is the WPF FontStyle struct.
                var ValueLabelFontStyle_object = __store.GetPropertyObject("ValueLabelFontStyle");
                if (ValueLabelFontStyle_object != null)
                {
                    if (ValueLabelFontStyle_object is System.Windows.FontStyle) ValueLabelFontStyle = (System.Windows.FontStyle)ValueLabelFontStyle_object; else ValueLabelFontStyle = __converter.ChangeType<System.Windows.FontStyle>(ValueLabelFontStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelFontStyle"))
                        {
                            var ValueLabelFontStyle_defvalue = __st_default.GetDefaultValue("ValueLabelFontStyle");
                            if (ValueLabelFontStyle_defvalue is System.Windows.FontStyle) ValueLabelFontStyle = (System.Windows.FontStyle)ValueLabelFontStyle_defvalue; else if (ValueLabelFontStyle_defvalue != null) ValueLabelFontStyle = __converter.ChangeType<System.Windows.FontStyle>(ValueLabelFontStyle_defvalue);
                        }
                        else {
                            // Converter-created FontStyle fallback.
                            ValueLabelFontStyle = (System.Windows.FontStyle) __converter.CreateType(typeof(System.Windows.FontStyle));}}
                }}
            {
                // ValueLabelFontWeight is the WPF FontWeight struct.
                var ValueLabelFontWeight_object = __store.GetPropertyObject("ValueLabelFontWeight");
                if (ValueLabelFontWeight_object != null)
                {
                    if (ValueLabelFontWeight_object is System.Windows.FontWeight) ValueLabelFontWeight = (System.Windows.FontWeight)ValueLabelFontWeight_object; else ValueLabelFontWeight = __converter.ChangeType<System.Windows.FontWeight>(ValueLabelFontWeight_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelFontWeight"))
                        {
                            var ValueLabelFontWeight_defvalue = __st_default.GetDefaultValue("ValueLabelFontWeight");
                            if (ValueLabelFontWeight_defvalue is System.Windows.FontWeight) ValueLabelFontWeight = (System.Windows.FontWeight)ValueLabelFontWeight_defvalue; else if (ValueLabelFontWeight_defvalue != null) ValueLabelFontWeight = __converter.ChangeType<System.Windows.FontWeight>(ValueLabelFontWeight_defvalue);
                        }
                        else {
                            // Converter-created FontWeight fallback.
                            ValueLabelFontWeight = (System.Windows.FontWeight) __converter.CreateType(typeof(System.Windows.FontWeight));}}
                }}
            {
                // ValueLabelFontStretch is the WPF FontStretch struct.
                var ValueLabelFontStretch_object = __store.GetPropertyObject("ValueLabelFontStretch");
                if (ValueLabelFontStretch_object != null)
                {
                    if (ValueLabelFontStretch_object is System.Windows.FontStretch) ValueLabelFontStretch = (System.Windows.FontStretch)ValueLabelFontStretch_object; else ValueLabelFontStretch = __converter.ChangeType<System.Windows.FontStretch>(ValueLabelFontStretch_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelFontStretch"))
                        {
                            var ValueLabelFontStretch_defvalue = __st_default.GetDefaultValue("ValueLabelFontStretch");
                            if (ValueLabelFontStretch_defvalue is System.Windows.FontStretch) ValueLabelFontStretch = (System.Windows.FontStretch)ValueLabelFontStretch_defvalue; else if (ValueLabelFontStretch_defvalue != null) ValueLabelFontStretch = __converter.ChangeType<System.Windows.FontStretch>(ValueLabelFontStretch_defvalue);
                        }
                        else {
                            // Converter-created FontStretch fallback.
                            ValueLabelFontStretch = (System.Windows.FontStretch) __converter.CreateType(typeof(System.Windows.FontStretch));}}
                }}
            {
                // ValueLabelBorderColor is loaded from its own key.
                var ValueLabelBorderColor_object = __store.GetPropertyObject("ValueLabelBorderColor");
                if (ValueLabelBorderColor_object != null)
                {
                    if (ValueLabelBorderColor_object is System.Windows.Media.Color) ValueLabelBorderColor = (System.Windows.Media.Color)ValueLabelBorderColor_object; else ValueLabelBorderColor = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelBorderColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelBorderColor"))
                        {
                            var ValueLabelBorderColor_defvalue = __st_default.GetDefaultValue("ValueLabelBorderColor");
                            if (ValueLabelBorderColor_defvalue is System.Windows.Media.Color) ValueLabelBorderColor = (System.Windows.Media.Color)ValueLabelBorderColor_defvalue; else if (ValueLabelBorderColor_defvalue != null) ValueLabelBorderColor = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelBorderColor_defvalue);
                        }
                        else {
                            // Converter-created Color fallback, as for the legend border color.
                            ValueLabelBorderColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // ValueLabelBorderWidth is a double.
                var ValueLabelBorderWidth_object = __store.GetPropertyObject("ValueLabelBorderWidth");
                if (ValueLabelBorderWidth_object != null)
                {
                    if (ValueLabelBorderWidth_object is double) ValueLabelBorderWidth = (double)ValueLabelBorderWidth_object; else ValueLabelBorderWidth = __converter.ChangeType<double>(ValueLabelBorderWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelBorderWidth"))
                        {
                            var ValueLabelBorderWidth_defvalue = __st_default.GetDefaultValue("ValueLabelBorderWidth");
                            if (ValueLabelBorderWidth_defvalue is double) ValueLabelBorderWidth = (double)ValueLabelBorderWidth_defvalue; else if (ValueLabelBorderWidth_defvalue != null) ValueLabelBorderWidth = __converter.ChangeType<double>(ValueLabelBorderWidth_defvalue);
                        }
                        else {
                            // Converter-created double fallback.
                            ValueLabelBorderWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // ValueLabelBorderRounding is a bool. Only a boxed bool is unboxed, and other
                // forms are converted.
                var ValueLabelBorderRounding_object = __store.GetPropertyObject("ValueLabelBorderRounding");
                if (ValueLabelBorderRounding_object != null)
                {
                    if (ValueLabelBorderRounding_object is bool) ValueLabelBorderRounding = (bool)ValueLabelBorderRounding_object; else ValueLabelBorderRounding = __converter.ChangeType<bool>(ValueLabelBorderRounding_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelBorderRounding"))
                        {
                            var ValueLabelBorderRounding_defvalue = __st_default.GetDefaultValue("ValueLabelBorderRounding");
                            if (ValueLabelBorderRounding_defvalue is bool) ValueLabelBorderRounding = (bool)ValueLabelBorderRounding_defvalue; else if (ValueLabelBorderRounding_defvalue != null) ValueLabelBorderRounding = __converter.ChangeType<bool>(ValueLabelBorderRounding_defvalue);
                        }
                        else {
                            // Converter-created bool fallback.
                            ValueLabelBorderRounding = (bool) __converter.CreateType(typeof(bool));}}
                }}
            {
                // ValueLabelMargin is a single double.
                var ValueLabelMargin_object = __store.GetPropertyObject("ValueLabelMargin");
                if (ValueLabelMargin_object != null)
                {
                    if (ValueLabelMargin_object is double) ValueLabelMargin = (double)ValueLabelMargin_object; else ValueLabelMargin = __converter.ChangeType<double>(ValueLabelMargin_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelMargin"))
                        {
                            var ValueLabelMargin_defvalue = __st_default.GetDefaultValue("ValueLabelMargin");
                            if (ValueLabelMargin_defvalue is double) ValueLabelMargin = (double)ValueLabelMargin_defvalue; else if (ValueLabelMargin_defvalue != null) ValueLabelMargin = __converter.ChangeType<double>(ValueLabelMargin_defvalue);
                        }
                        else {
                            // Converter-created double fallback ends the value-label group.
                            ValueLabelMargin = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // The axis-value-label group adds text alignment and horizontal alignment to the
                // usual label properties. AxisValueLabelBackgroundColor is re-read later for the
                // AxisValueLabelBackground legacy merge.
                var AxisValueLabelBackgroundColor_object = __store.GetPropertyObject("AxisValueLabelBackgroundColor");
                if (AxisValueLabelBackgroundColor_object != null)
                {
                    if (AxisValueLabelBackgroundColor_object is System.Windows.Media.Color) AxisValueLabelBackgroundColor = (System.Windows.Media.Color)AxisValueLabelBackgroundColor_object; else AxisValueLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelBackgroundColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelBackgroundColor"))
                        {
                            var AxisValueLabelBackgroundColor_defvalue = __st_default.GetDefaultValue("AxisValueLabelBackgroundColor");
                            // A null default is skipped, keeping the previous axis label
                            // background color.
                            if (AxisValueLabelBackgroundColor_defvalue is System.Windows.Media.Color) AxisValueLabelBackgroundColor = (System.Windows.Media.Color)AxisValueLabelBackgroundColor_defvalue; else if (AxisValueLabelBackgroundColor_defvalue != null) AxisValueLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelBackgroundColor_defvalue);
                        }
                        else {
                            // The fallback is a different hexadecimal string from the legend and
                            // value label backgrounds, converted by ChangeType<Color>. The
                            // AxisValueLabelBackground block's legacy-color fallback uses this
                            // same string.
                            AxisValueLabelBackgroundColor = __converter.ChangeType<System.Windows.Media.Color>("#FFF5F5F5");}}
                }}
            {
                // AxisValueLabelTextColor is loaded from its own key.
                var AxisValueLabelTextColor_object = __store.GetPropertyObject("AxisValueLabelTextColor");
                if (AxisValueLabelTextColor_object != null)
                {
                    if (AxisValueLabelTextColor_object is System.Windows.Media.Color) AxisValueLabelTextColor = (System.Windows.Media.Color)AxisValueLabelTextColor_object; else AxisValueLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelTextColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelTextColor"))
                        {
                            var AxisValueLabelTextColor_defvalue = __st_default.GetDefaultValue("AxisValueLabelTextColor");
                            if (AxisValueLabelTextColor_defvalue is System.Windows.Media.Color) AxisValueLabelTextColor = (System.Windows.Media.Color)AxisValueLabelTextColor_defvalue; else if (AxisValueLabelTextColor_defvalue != null) AxisValueLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelTextColor_defvalue);
                        }
                        else {
                            // Falls back to the converted string "Black", like the other label
                            // text colors.
                            AxisValueLabelTextColor = __converter.ChangeType<System.Windows.Media.Color>("Black");}}
                }}
            {
                // AxisValueLabelFontFamily is a reference type, checked with `as` rather than
                // unboxed.
                var AxisValueLabelFontFamily_object = __store.GetPropertyObject("AxisValueLabelFontFamily");
                if (AxisValueLabelFontFamily_object != null)
                {
                    // A FontFamily is assigned directly. Other non-null objects go through
                    // ChangeType<FontFamily>.
                    var __as_System_Windows_Media_FontFamily = AxisValueLabelFontFamily_object as System.Windows.Media.FontFamily; if (__as_System_Windows_Media_FontFamily != null) AxisValueLabelFontFamily = __as_System_Windows_Media_FontFamily; else AxisValueLabelFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(AxisValueLabelFontFamily_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelFontFamily"))
                        {
                            var AxisValueLabelFontFamily_defvalue = __st_default.GetDefaultValue("AxisValueLabelFontFamily");
                            // A null default is assigned explicitly, so the property is cleared
                            // rather than kept.
                            var __as_System_Windows_Media_FontFamily = AxisValueLabelFontFamily_defvalue as System.Windows.Media.FontFamily; if (__as_System_Windows_Media_FontFamily != null) AxisValueLabelFontFamily = __as_System_Windows_Media_FontFamily; else if (AxisValueLabelFontFamily_defvalue != null) AxisValueLabelFontFamily = __converter.ChangeType<System.Windows.Media.FontFamily>(AxisValueLabelFontFamily_defvalue); else AxisValueLabelFontFamily = null;}
                        else {
                            // With no default, the family is null.
                            AxisValueLabelFontFamily = null;}}
                }}
            {
                // AxisValueLabelFontSize is a double with the exact-type test.
                var AxisValueLabelFontSize_object = __store.GetPropertyObject("AxisValueLabelFontSize");
                if (AxisValueLabelFontSize_object != null)
                {
                    if (AxisValueLabelFontSize_object is double) AxisValueLabelFontSize = (double)AxisValueLabelFontSize_object; else AxisValueLabelFontSize = __converter.ChangeType<double>(AxisValueLabelFontSize_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelFontSize"))
                        {
                            var AxisValueLabelFontSize_defvalue = __st_default.GetDefaultValue("AxisValueLabelFontSize");
                            if (AxisValueLabelFontSize_defvalue is double) AxisValueLabelFontSize = (double)AxisValueLabelFontSize_defvalue; else if (AxisValueLabelFontSize_defvalue != null) AxisValueLabelFontSize = __converter.ChangeType<double>(AxisValueLabelFontSize_defvalue);
                        }
                        else {
                            // The fallback is ChangeType<double>("12"), shared in form with the
                            // other label font sizes.
                            AxisValueLabelFontSize = __converter.ChangeType<double>("12");}}
                }}
            {
                // AxisValueLabelFontStyle is the WPF FontStyle struct.
                var AxisValueLabelFontStyle_object = __store.GetPropertyObject("AxisValueLabelFontStyle");
                if (AxisValueLabelFontStyle_object != null)
                {
                    if (AxisValueLabelFontStyle_object is System.Windows.FontStyle) AxisValueLabelFontStyle = (System.Windows.FontStyle)AxisValueLabelFontStyle_object; else AxisValueLabelFontStyle = __converter.ChangeType<System.Windows.FontStyle>(AxisValueLabelFontStyle_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelFontStyle"))
                        {
                            var AxisValueLabelFontStyle_defvalue = __st_default.GetDefaultValue("AxisValueLabelFontStyle");
                            if (AxisValueLabelFontStyle_defvalue is System.Windows.FontStyle) AxisValueLabelFontStyle = (System.Windows.FontStyle)AxisValueLabelFontStyle_defvalue; else if (AxisValueLabelFontStyle_defvalue != null) AxisValueLabelFontStyle = __converter.ChangeType<System.Windows.FontStyle>(AxisValueLabelFontStyle_defvalue);
                        }
                        else {
                            // Converter-created FontStyle fallback.
                            AxisValueLabelFontStyle = (System.Windows.FontStyle) __converter.CreateType(typeof(System.Windows.FontStyle));}}
                }}
            {
                // AxisValueLabelFontWeight is the WPF FontWeight struct.
                var AxisValueLabelFontWeight_object = __store.GetPropertyObject("AxisValueLabelFontWeight");
                if (AxisValueLabelFontWeight_object != null)
                {
                    if (AxisValueLabelFontWeight_object is System.Windows.FontWeight) AxisValueLabelFontWeight = (System.Windows.FontWeight)AxisValueLabelFontWeight_object; else AxisValueLabelFontWeight = __converter.ChangeType<System.Windows.FontWeight>(AxisValueLabelFontWeight_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelFontWeight"))
                        {
                            var AxisValueLabelFontWeight_defvalue = __st_default.GetDefaultValue("AxisValueLabelFontWeight");
                            if (AxisValueLabelFontWeight_defvalue is System.Windows.FontWeight) AxisValueLabelFontWeight = (System.Windows.FontWeight)AxisValueLabelFontWeight_defvalue; else if (AxisValueLabelFontWeight_defvalue != null) AxisValueLabelFontWeight = __converter.ChangeType<System.Windows.FontWeight>(AxisValueLabelFontWeight_defvalue);
                        }
                        else {
                            // Converter-created FontWeight fallback.
                            AxisValueLabelFontWeight = (System.Windows.FontWeight) __converter.CreateType(typeof(System.Windows.FontWeight));}}
                }}
            {
                // AxisValueLabelFontStretch is the WPF FontStretch struct.
                var AxisValueLabelFontStretch_object = __store.GetPropertyObject("AxisValueLabelFontStretch");
                if (AxisValueLabelFontStretch_object != null)
                {
                    if (AxisValueLabelFontStretch_object is System.Windows.FontStretch) AxisValueLabelFontStretch = (System.Windows.FontStretch)AxisValueLabelFontStretch_object; else AxisValueLabelFontStretch = __converter.ChangeType<System.Windows.FontStretch>(AxisValueLabelFontStretch_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelFontStretch"))
                        {
                            var AxisValueLabelFontStretch_defvalue = __st_default.GetDefaultValue("AxisValueLabelFontStretch");
                            if (AxisValueLabelFontStretch_defvalue is System.Windows.FontStretch) AxisValueLabelFontStretch = (System.Windows.FontStretch)AxisValueLabelFontStretch_defvalue; else if (AxisValueLabelFontStretch_defvalue != null) AxisValueLabelFontStretch = __converter.ChangeType<System.Windows.FontStretch>(AxisValueLabelFontStretch_defvalue);
                        }
                        else {
                            // Converter-created FontStretch fallback.
                            AxisValueLabelFontStretch = (System.Windows.FontStretch) __converter.CreateType(typeof(System.Windows.FontStretch));}}
                }}
            {
                // AxisValueLabelAlignment is the WPF TextAlignment enum. A stored TextAlignment is
                // unboxed, while a name string goes to the converter.
                var AxisValueLabelAlignment_object = __store.GetPropertyObject("AxisValueLabelAlignment");
                if (AxisValueLabelAlignment_object != null)
                {
                    if (AxisValueLabelAlignment_object is System.Windows.TextAlignment) AxisValueLabelAlignment = (System.Windows.TextAlignment)AxisValueLabelAlignment_object; else AxisValueLabelAlignment = __converter.ChangeType<System.Windows.TextAlignment>(AxisValueLabelAlignment_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelAlignment"))
                        {
                            var AxisValueLabelAlignment_defvalue = __st_default.GetDefaultValue("AxisValueLabelAlignment");
                            // Default handling for the enum mirrors the other value types: unbox,
                            // convert, or skip on null.
                            if (AxisValueLabelAlignment_defvalue is System.Windows.TextAlignment) AxisValueLabelAlignment = (System.Windows.TextAlignment)AxisValueLabelAlignment_defvalue; else if (AxisValueLabelAlignment_defvalue != null) AxisValueLabelAlignment = __converter.ChangeType<System.Windows.TextAlignment>(AxisValueLabelAlignment_defvalue);
                        }
                        else {
                            // The fallback alignment is CreateType(typeof(TextAlignment)) unboxed.
                            AxisValueLabelAlignment = (System.Windows.TextAlignment) __converter.CreateType(typeof(System.Windows.TextAlignment));}}
                }}
            {
                // AxisValueLabelBorderColor is loaded from its own key.
                var AxisValueLabelBorderColor_object = __store.GetPropertyObject("AxisValueLabelBorderColor");
                if (AxisValueLabelBorderColor_object != null)
                {
                    if (AxisValueLabelBorderColor_object is System.Windows.Media.Color) AxisValueLabelBorderColor = (System.Windows.Media.Color)AxisValueLabelBorderColor_object; else AxisValueLabelBorderColor = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelBorderColor_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelBorderColor"))
                        {
                            var AxisValueLabelBorderColor_defvalue = __st_default.GetDefaultValue("AxisValueLabelBorderColor");
                            if (AxisValueLabelBorderColor_defvalue is System.Windows.Media.Color) AxisValueLabelBorderColor = (System.Windows.Media.Color)AxisValueLabelBorderColor_defvalue; else if (AxisValueLabelBorderColor_defvalue != null) AxisValueLabelBorderColor = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelBorderColor_defvalue);
                        }
                        else {
                            // Converter-created Color fallback.
                            AxisValueLabelBorderColor = (System.Windows.Media.Color) __converter.CreateType(typeof(System.Windows.Media.Color));}}
                }}
            {
                // AxisValueLabelBorderWidth is a double.
                var AxisValueLabelBorderWidth_object = __store.GetPropertyObject("AxisValueLabelBorderWidth");
                if (AxisValueLabelBorderWidth_object != null)
                {
                    if (AxisValueLabelBorderWidth_object is double) AxisValueLabelBorderWidth = (double)AxisValueLabelBorderWidth_object; else AxisValueLabelBorderWidth = __converter.ChangeType<double>(AxisValueLabelBorderWidth_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelBorderWidth"))
                        {
                            var AxisValueLabelBorderWidth_defvalue = __st_default.GetDefaultValue("AxisValueLabelBorderWidth");
                            if (AxisValueLabelBorderWidth_defvalue is double) AxisValueLabelBorderWidth = (double)AxisValueLabelBorderWidth_defvalue; else if (AxisValueLabelBorderWidth_defvalue != null) AxisValueLabelBorderWidth = __converter.ChangeType<double>(AxisValueLabelBorderWidth_defvalue);
                        }
                        else {
                            // Converter-created double fallback.
                            AxisValueLabelBorderWidth = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // AxisValueLabelBorderRounding is a bool with the boxed-bool-only unbox test.
                var AxisValueLabelBorderRounding_object = __store.GetPropertyObject("AxisValueLabelBorderRounding");
                if (AxisValueLabelBorderRounding_object != null)
                {
                    if (AxisValueLabelBorderRounding_object is bool) AxisValueLabelBorderRounding = (bool)AxisValueLabelBorderRounding_object; else AxisValueLabelBorderRounding = __converter.ChangeType<bool>(AxisValueLabelBorderRounding_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelBorderRounding"))
                        {
                            var AxisValueLabelBorderRounding_defvalue = __st_default.GetDefaultValue("AxisValueLabelBorderRounding");
                            if (AxisValueLabelBorderRounding_defvalue is bool) AxisValueLabelBorderRounding = (bool)AxisValueLabelBorderRounding_defvalue; else if (AxisValueLabelBorderRounding_defvalue != null) AxisValueLabelBorderRounding = __converter.ChangeType<bool>(AxisValueLabelBorderRounding_defvalue);
                        }
                        else {
                            // Converter-created bool fallback.
                            AxisValueLabelBorderRounding = (bool) __converter.CreateType(typeof(bool));}}
                }}
            {
                // AxisValueLabelMargin is a single double.
                var AxisValueLabelMargin_object = __store.GetPropertyObject("AxisValueLabelMargin");
                if (AxisValueLabelMargin_object != null)
                {
                    if (AxisValueLabelMargin_object is double) AxisValueLabelMargin = (double)AxisValueLabelMargin_object; else AxisValueLabelMargin = __converter.ChangeType<double>(AxisValueLabelMargin_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelMargin"))
                        {
                            var AxisValueLabelMargin_defvalue = __st_default.GetDefaultValue("AxisValueLabelMargin");
                            if (AxisValueLabelMargin_defvalue is double) AxisValueLabelMargin = (double)AxisValueLabelMargin_defvalue; else if (AxisValueLabelMargin_defvalue != null) AxisValueLabelMargin = __converter.ChangeType<double>(AxisValueLabelMargin_defvalue);
                        }
                        else {
                            // Converter-created double fallback.
                            AxisValueLabelMargin = (double) __converter.CreateType(typeof(double));}}
                }}
            {
                // AxisValueLabelHorizontalAlignment is the WPF HorizontalAlignment enum, separate
                // from the TextAlignment above. Values of one enum type are not unboxed as the
                // other.
                var AxisValueLabelHorizontalAlignment_object = __store.GetPropertyObject("AxisValueLabelHorizontalAlignment");
                if (AxisValueLabelHorizontalAlignment_object != null)
                {
                    if (AxisValueLabelHorizontalAlignment_object is System.Windows.HorizontalAlignment) AxisValueLabelHorizontalAlignment = (System.Windows.HorizontalAlignment)AxisValueLabelHorizontalAlignment_object; else AxisValueLabelHorizontalAlignment = __converter.ChangeType<System.Windows.HorizontalAlignment>(AxisValueLabelHorizontalAlignment_object);
                }
                else
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelHorizontalAlignment"))
                        {
                            var AxisValueLabelHorizontalAlignment_defvalue = __st_default.GetDefaultValue("AxisValueLabelHorizontalAlignment");
                            // A registered default of the HorizontalAlignment type is unboxed, and
                            // any other non-null default is converted.
                            if (AxisValueLabelHorizontalAlignment_defvalue is System.Windows.HorizontalAlignment) AxisValueLabelHorizontalAlignment = (System.Windows.HorizontalAlignment)AxisValueLabelHorizontalAlignment_defvalue; else if (AxisValueLabelHorizontalAlignment_defvalue != null) AxisValueLabelHorizontalAlignment = __converter.ChangeType<System.Windows.HorizontalAlignment>(AxisValueLabelHorizontalAlignment_defvalue);
                        }
                        else {
                            // The last scalar fallback is CreateType for HorizontalAlignment,
                            // unboxed. After this block only the gradient, Source, and
                            // notification blocks remain.
                            AxisValueLabelHorizontalAlignment = (System.Windows.HorizontalAlignment) __converter.CreateType(typeof(System.Windows.HorizontalAlignment));}}
                }}
            {
                // The gradient blocks start here. A gradient is stored as a nested
                // ImmutableSearchTree mapping its own property names to values, not as one flat
                // scalar.
                var GradientColor_object = __store.GetPropertyObject("GradientColor");
                // The `as` cast gives null both for a missing key and for a stored value of any
                // other type. A non-tree value such as a color string is therefore ignored here
                // instead of being converted.
                var GradientColor_objectST = GradientColor_object as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                ZallaRen.AnalyticsProperties.Analyses.GradientColor GradientColor_value = null;
                // With no nested tree, GradientColor is still built through the factory, from an
                // empty tree. The four other gradient blocks below use registered defaults or
                // converted literals in this case instead.
                if (GradientColor_objectST == null)
                {
                    // The channel wraps the property name and an empty tree, so the new record
                    // loads from no stored values and relies on its own defaults.
                    var channel = new AnalysisChannelProperties("GradientColor", ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                    // The factory receives the target type, the property name, and the channel,
                    // and its result is cast to GradientColor. A null result skips LoadRecord and,
                    // further down, the legacy merge and the assignment.
                    GradientColor_value = (ZallaRen.AnalyticsProperties.Analyses.GradientColor) __factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", channel);
                    // LoadRecord fills the created record from the channel with the same converter
                    // and factory. Nested records therefore load by the same rules as this method.
                    if (GradientColor_value != null) channel.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(GradientColor_value, __converter, __factory);
                }
                else
                {
                    // With a stored tree, the channel wraps that tree, so the record's properties
                    // come from the nested stored values.
                    var channel = new AnalysisChannelProperties("GradientColor", GradientColor_objectST);
                    GradientColor_value = (ZallaRen.AnalyticsProperties.Analyses.GradientColor) __factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", channel);
                    // The record is filled only when the factory produced one.
                    if (GradientColor_value != null) channel.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(GradientColor_value, __converter, __factory);
                }
                // Legacy merge: a flat color is folded into the gradient whenever a gradient
                // exists.
                if (GradientColor_value != null)
                {
                    // The flat Color key is read again from the store rather than taken from the
                    // Color property set at the top of this method. The merge depends only on the
                    // raw stored value and registered defaults.
                    var GradientColorColor_object = __store.GetPropertyObject("Color");
                    // Example: with no Color key and no registered Color default, the object
                    // becomes default(Color) boxed. A boxed struct is never null, so the merge
                    // runs.
                    if (GradientColorColor_object == null)
                    {
                        var __st_default = this as IPropertyDefault;
                        // Only a registered Color default that is itself null leaves the object
                        // null and skips the merge. Without a registered default, default(Color)
                        // is used.
                        if (__st_default != null && __st_default.HasDefaultValue("Color"))
                            GradientColorColor_object = __st_default.GetDefaultValue("Color");
                        else
                            GradientColorColor_object = default(System.Windows.Media.Color);
                    }
                    // In practice this test fails only in the null-default case described above.
                    if (GradientColorColor_object != null)
                    {
                        // The variable holds the flat color converted to Color, whatever its
                        // source.
                        System.Windows.Media.Color v_2_legacy;
                        // The same exact-type-or-convert rule as the scalar blocks applies.
                        // Example: a stored string color goes through ChangeType<Color> before the
                        // merge.
                        if (GradientColorColor_object is System.Windows.Media.Color) v_2_legacy = (System.Windows.Media.Color)GradientColorColor_object; else v_2_legacy = __converter.ChangeType<System.Windows.Media.Color>(GradientColorColor_object);
                        // ApplyLegacy takes the flat color and the loaded gradient, and its return
                        // value replaces the gradient. If it returns null, the test below leaves
                        // GradientColor unassigned.
                        GradientColor_value = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(v_2_legacy, GradientColor_value);
                    }
                }
                // When no gradient was produced, the existing GradientColor is kept rather than
                // cleared.
                if (GradientColor_value != null)
                    this.GradientColor = GradientColor_value;
            }
            {
                // ForecastGradientColor uses the same nested-tree format under its own key.
                var ForecastGradientColor_object = __store.GetPropertyObject("ForecastGradientColor");
                // A stored value that is not an ImmutableSearchTree, including a plain color,
                // counts as absent here.
                var ForecastGradientColor_objectST = ForecastGradientColor_object as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                ZallaRen.AnalyticsProperties.Analyses.GradientColor ForecastGradientColor_value = null;
                // Without a tree, this block does not call the factory, unlike GradientColor. It
                // uses the registered default or converts a literal.
                if (ForecastGradientColor_objectST == null)
                {
                    {
                        // As elsewhere, the cast of this to IPropertyDefault always succeeds
                        // because the class implements that interface.
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastGradientColor"))
                        {
                            // The default is fetched as an untyped object and may already be a
                            // GradientColor or some convertible form.
                            var ForecastGradientColor_defvalue = __st_default.GetDefaultValue("ForecastGradientColor");
                            // The `as` cast picks out a default that is already a GradientColor.
                            var ForecastGradientColor_defvalueGC = ForecastGradientColor_defvalue as ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                            // A GradientColor default is used without conversion, and other
                            // non-null defaults go through ChangeType<GradientColor>. A null
                            // default leaves the value null, which skips both the legacy merge and
                            // the assignment.
                            if (ForecastGradientColor_defvalueGC != null) ForecastGradientColor_value = ForecastGradientColor_defvalueGC; else if (ForecastGradientColor_defvalue != null) ForecastGradientColor_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(ForecastGradientColor_defvalue);
                        }
                        else {
                            // Without a registered default, the string "White" is converted into a
                            // GradientColor. The converter must therefore accept a color string
                            // for GradientColor, or this line throws or yields null as the
                            // converter dictates.
                            ForecastGradientColor_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("White");}}
                }
                else
                {
                    // A stored nested tree is loaded through the factory and channel, as in the
                    // GradientColor block.
                    var channel = new AnalysisChannelProperties("ForecastGradientColor", ForecastGradientColor_objectST);
                    ForecastGradientColor_value = (ZallaRen.AnalyticsProperties.Analyses.GradientColor) __factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ForecastGradientColor", channel);
                    // The record is filled only if the factory returned one.
                    if (ForecastGradientColor_value != null) channel.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(ForecastGradientColor_value, __converter, __factory);
                }
                // The merge runs only for a non-null gradient.
                if (ForecastGradientColor_value != null)
                {
                    // This merge reads the ForecastColor key, not Color, so the forecast gradient
                    // pairs with the forecast flat color.
                    var ForecastGradientColorColor_object = __store.GetPropertyObject("ForecastColor");
                    // Example: with neither a stored ForecastColor nor a default, the object
                    // becomes the string "White". Being non-null, it is converted to a Color and
                    // merged. This matches the flat ForecastColor fallback.
                    if (ForecastGradientColorColor_object == null)
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ForecastColor"))
                            ForecastGradientColorColor_object = __st_default.GetDefaultValue("ForecastColor");
                        else
                            ForecastGradientColorColor_object = "White";
                    }
                    // Skipped only when a registered ForecastColor default is itself null.
                    if (ForecastGradientColorColor_object != null)
                    {
                        System.Windows.Media.Color v_2_legacy;
                        // A boxed Color is unboxed, and a string such as "White" goes to
                        // ChangeType<Color>.
                        if (ForecastGradientColorColor_object is System.Windows.Media.Color) v_2_legacy = (System.Windows.Media.Color)ForecastGradientColorColor_object; else v_2_legacy = __converter.ChangeType<System.Windows.Media.Color>(ForecastGradientColorColor_object);
                        // The merged result from ApplyLegacy replaces the local gradient value.
                        ForecastGradientColor_value = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(v_2_legacy, ForecastGradientColor_value);
                    }
                }
                // A null result leaves ForecastGradientColor at its previous value.
                if (ForecastGradientColor_value != null)
                    ForecastGradientColor = ForecastGradientColor_value;
            }
            {
                // LegendLabelBackground is the legend label's gradient background, stored as a
                // nested tree.
                var LegendLabelBackground_object = __store.GetPropertyObject("LegendLabelBackground");
                // A non-tree stored value is treated as absent, as in the other gradient blocks.
                var LegendLabelBackground_objectST = LegendLabelBackground_object as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                ZallaRen.AnalyticsProperties.Analyses.GradientColor LegendLabelBackground_value = null;
                // Without a tree, the registered default or a converted literal is used, and the
                // factory is not called.
                if (LegendLabelBackground_objectST == null)
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelBackground"))
                        {
                            // The default may already be a GradientColor or a convertible form.
                            var LegendLabelBackground_defvalue = __st_default.GetDefaultValue("LegendLabelBackground");
                            var LegendLabelBackground_defvalueGC = LegendLabelBackground_defvalue as ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                            // A GradientColor default is used directly, and any other non-null
                            // default is converted. A null default ends with no assignment.
                            if (LegendLabelBackground_defvalueGC != null) LegendLabelBackground_value = LegendLabelBackground_defvalueGC; else if (LegendLabelBackground_defvalue != null) LegendLabelBackground_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(LegendLabelBackground_defvalue);
                        }
                        else {
                            // The fallback is the same hexadecimal string as
                            // LegendLabelBackgroundColor's flat fallback, converted into a
                            // GradientColor here.
                            LegendLabelBackground_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("#40C0C0C0");}}
                }
                else
                {
                    // A stored tree is loaded through the factory with the property name as its
                    // channel name.
                    var channel = new AnalysisChannelProperties("LegendLabelBackground", LegendLabelBackground_objectST);
                    LegendLabelBackground_value = (ZallaRen.AnalyticsProperties.Analyses.GradientColor) __factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "LegendLabelBackground", channel);
                    // The record is filled only when created.
                    if (LegendLabelBackground_value != null) channel.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(LegendLabelBackground_value, __converter, __factory);
                }
                // The legacy merge for the legend background follows.
                if (LegendLabelBackground_value != null)
                {
                    // The flat LegendLabelBackgroundColor key is read from the store again. This
                    // local is scoped to this block's braces, which is why it can share its name
                    // with the local in the earlier scalar block.
                    var LegendLabelBackgroundColor_object = __store.GetPropertyObject("LegendLabelBackgroundColor");
                    // If the store has no flat color, the default or the literal below supplies
                    // one.
                    if (LegendLabelBackgroundColor_object == null)
                    {
                        var __st_default = this as IPropertyDefault;
                        // A registered default is used even if null, and a null default skips the
                        // merge.
                        if (__st_default != null && __st_default.HasDefaultValue("LegendLabelBackgroundColor"))
                            LegendLabelBackgroundColor_object = __st_default.GetDefaultValue("LegendLabelBackgroundColor");
                        else
                            LegendLabelBackgroundColor_object = "#40C0C0C0";
                    }
                    // With the string fallback, this test always passes, so the merge runs
                    // whenever the gradient exists.
                    if (LegendLabelBackgroundColor_object != null)
                    {
                        System.Windows.Media.Color v_2_legacy;
                        // The flat color is unboxed or converted, as for every Color in this
                        // method.
                        if (LegendLabelBackgroundColor_object is System.Windows.Media.Color) v_2_legacy = (System.Windows.Media.Color)LegendLabelBackgroundColor_object; else v_2_legacy = __converter.ChangeType<System.Windows.Media.Color>(LegendLabelBackgroundColor_object);
                        // The merged gradient from ApplyLegacy becomes the value to assign.
                        LegendLabelBackground_value = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(v_2_legacy, LegendLabelBackground_value);
                    }
                }
                // A null gradient leaves LegendLabelBackground unchanged.
                if (LegendLabelBackground_value != null)
                    LegendLabelBackground = LegendLabelBackground_value;
            }
            {
                // ValueLabelBackground repeats the legend background pattern under its own keys.
                var ValueLabelBackground_object = __store.GetPropertyObject("ValueLabelBackground");
                // Only an ImmutableSearchTree counts as a stored gradient.
                var ValueLabelBackground_objectST = ValueLabelBackground_object as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                ZallaRen.AnalyticsProperties.Analyses.GradientColor ValueLabelBackground_value = null;
                // Without a tree, the defaults-or-literal path is taken and no factory call is
                // made.
                if (ValueLabelBackground_objectST == null)
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelBackground"))
                        {
                            // The default is read as an untyped object.
                            var ValueLabelBackground_defvalue = __st_default.GetDefaultValue("ValueLabelBackground");
                            var ValueLabelBackground_defvalueGC = ValueLabelBackground_defvalue as ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                            // A GradientColor default is used directly, other non-null defaults
                            // are converted, and a null default yields no assignment.
                            if (ValueLabelBackground_defvalueGC != null) ValueLabelBackground_value = ValueLabelBackground_defvalueGC; else if (ValueLabelBackground_defvalue != null) ValueLabelBackground_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(ValueLabelBackground_defvalue);
                        }
                        else {
                            // The literal fallback matches ValueLabelBackgroundColor's flat
                            // fallback string.
                            ValueLabelBackground_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("#40C0C0C0");}}
                }
                else
                {
                    // A stored nested tree is loaded through the factory.
                    var channel = new AnalysisChannelProperties("ValueLabelBackground", ValueLabelBackground_objectST);
                    ValueLabelBackground_value = (ZallaRen.AnalyticsProperties.Analyses.GradientColor) __factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "ValueLabelBackground", channel);
                    // The record is filled only when created.
                    if (ValueLabelBackground_value != null) channel.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(ValueLabelBackground_value, __converter, __factory);
                }
                // The merge applies to any non-null gradient.
                if (ValueLabelBackground_value != null)
                {
                    // The flat ValueLabelBackgroundColor key is re-read from the store for the
                    // merge.
                    var ValueLabelBackgroundColor_object = __store.GetPropertyObject("ValueLabelBackgroundColor");
                    if (ValueLabelBackgroundColor_object == null)
                    {
                        var __st_default = this as IPropertyDefault;
                        // A registered default replaces the literal, and a null default skips the
                        // merge.
                        if (__st_default != null && __st_default.HasDefaultValue("ValueLabelBackgroundColor"))
                            ValueLabelBackgroundColor_object = __st_default.GetDefaultValue("ValueLabelBackgroundColor");
                        else
                            ValueLabelBackgroundColor_object = "#40C0C0C0";
                    }
                    // With no stored value and no default, the non-null literal guarantees the
                    // merge runs.
                    if (ValueLabelBackgroundColor_object != null)
                    {
                        System.Windows.Media.Color v_2_legacy;
                        // The flat color is unboxed or converted to Color.
                        if (ValueLabelBackgroundColor_object is System.Windows.Media.Color) v_2_legacy = (System.Windows.Media.Color)ValueLabelBackgroundColor_object; else v_2_legacy = __converter.ChangeType<System.Windows.Media.Color>(ValueLabelBackgroundColor_object);
                        // The ApplyLegacy result replaces the gradient.
                        ValueLabelBackground_value = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(v_2_legacy, ValueLabelBackground_value);
                    }
                }
                // A null gradient leaves ValueLabelBackground at its previous value.
                if (ValueLabelBackground_value != null)
                    ValueLabelBackground = ValueLabelBackground_value;
            }
            {
                // AxisValueLabelBackground is the last gradient block, stored as a nested tree.
                var AxisValueLabelBackground_object = __store.GetPropertyObject("AxisValueLabelBackground");
                // A non-tree stored value is ignored, as in the blocks above.
                var AxisValueLabelBackground_objectST = AxisValueLabelBackground_object as ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                ZallaRen.AnalyticsProperties.Analyses.GradientColor AxisValueLabelBackground_value = null;
                // Without a tree, defaults or a converted literal are used and no factory call is
                // made.
                if (AxisValueLabelBackground_objectST == null)
                {
                    {
                        var __st_default = this as IPropertyDefault;
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelBackground"))
                        {
                            // The default may be a GradientColor or any convertible form.
                            var AxisValueLabelBackground_defvalue = __st_default.GetDefaultValue("AxisValueLabelBackground");
                            var AxisValueLabelBackground_defvalueGC = AxisValueLabelBackground_defvalue as ZallaRen.AnalyticsProperties.Analyses.GradientColor;
                            // A GradientColor default is used directly, others are converted, and
                            // null means no assignment.
                            if (AxisValueLabelBackground_defvalueGC != null) AxisValueLabelBackground_value = AxisValueLabelBackground_defvalueGC; else if (AxisValueLabelBackground_defvalue != null) AxisValueLabelBackground_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(AxisValueLabelBackground_defvalue);
                        }
                        else {
                            // This gradient fallback string is the same as the legend and value
                            // label backgrounds. It differs from the legacy-color fallback a few
                            // lines below, which matches AxisValueLabelBackgroundColor's flat
                            // fallback. With nothing stored, the merge therefore receives that
                            // flat fallback color.
                            AxisValueLabelBackground_value = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.GradientColor>("#40C0C0C0");}}
                }
                else
                {
                    // A stored tree is loaded through the factory with this property's name.
                    var channel = new AnalysisChannelProperties("AxisValueLabelBackground", AxisValueLabelBackground_objectST);
                    AxisValueLabelBackground_value = (ZallaRen.AnalyticsProperties.Analyses.GradientColor) __factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "AxisValueLabelBackground", channel);
                    // The record is filled only when created.
                    if (AxisValueLabelBackground_value != null) channel.LoadRecord<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(AxisValueLabelBackground_value, __converter, __factory);
                }
                // The merge follows for a non-null gradient.
                if (AxisValueLabelBackground_value != null)
                {
                    // The flat AxisValueLabelBackgroundColor key is re-read from the store.
                    var AxisValueLabelBackgroundColor_object = __store.GetPropertyObject("AxisValueLabelBackgroundColor");
                    if (AxisValueLabelBackgroundColor_object == null)
                    {
                        var __st_default = this as IPropertyDefault;
                        // A registered default wins over the literal, and a null default skips the
                        // merge.
                        if (__st_default != null && __st_default.HasDefaultValue("AxisValueLabelBackgroundColor"))
                            AxisValueLabelBackgroundColor_object = __st_default.GetDefaultValue("AxisValueLabelBackgroundColor");
                        else
                            AxisValueLabelBackgroundColor_object = "#FFF5F5F5";
                    }
                    // The string fallback is non-null, so this passes whenever no default was
                    // registered.
                    if (AxisValueLabelBackgroundColor_object != null)
                    {
                        System.Windows.Media.Color v_2_legacy;
                        // The flat value is unboxed or converted to Color.
                        if (AxisValueLabelBackgroundColor_object is System.Windows.Media.Color) v_2_legacy = (System.Windows.Media.Color)AxisValueLabelBackgroundColor_object; else v_2_legacy = __converter.ChangeType<System.Windows.Media.Color>(AxisValueLabelBackgroundColor_object);
                        // The ApplyLegacy result becomes the gradient to assign.
                        AxisValueLabelBackground_value = ZallaRen.AnalyticsProperties.Analyses.GradientColor.ApplyLegacy(v_2_legacy, AxisValueLabelBackground_value);
                    }
                }
                // A null gradient leaves AxisValueLabelBackground unchanged.
                if (AxisValueLabelBackground_value != null)
                    AxisValueLabelBackground = AxisValueLabelBackground_value;
            }
            {
                // The Source properties start here. They are plain strings with no defaults: a
                // missing value sets null, a string is assigned as is, and any other object goes
                // through ChangeType<string>. They are assigned after all value and gradient
                // properties, so those already hold their loaded values when each Source setter
                // runs.
                var UpColorSource_object = __store.GetPropertyObject("UpColorSource");
                if (UpColorSource_object != null)
                {
                    // Example: a stored string is assigned unchanged, while a stored boxed number
                    // is turned into text by the converter.
                    var __as_string = UpColorSource_object as string; if (__as_string != null) UpColorSource = __as_string; else UpColorSource = __converter.ChangeType<string>(UpColorSource_object);
                }
                else UpColorSource = null;}
            {
                // DownColorSource is read from its own key after DownColor was loaded, and is
                // cleared to null when absent.
                var DownColorSource_object = __store.GetPropertyObject("DownColorSource");
                if (DownColorSource_object != null)
                {
                    var __as_string = DownColorSource_object as string; if (__as_string != null) DownColorSource = __as_string; else DownColorSource = __converter.ChangeType<string>(DownColorSource_object);
                }
                else DownColorSource = null;}
            {
                // BorderColorSource is cleared to null when the store lacks it, so the cleared
                // value does not depend on any earlier one.
                var BorderColorSource_object = __store.GetPropertyObject("BorderColorSource");
                if (BorderColorSource_object != null)
                {
                    var __as_string = BorderColorSource_object as string; if (__as_string != null) BorderColorSource = __as_string; else BorderColorSource = __converter.ChangeType<string>(BorderColorSource_object);
                }
                else BorderColorSource = null;}
            {
                // LineWidthSource uses the same string rule.
                var LineWidthSource_object = __store.GetPropertyObject("LineWidthSource");
                if (LineWidthSource_object != null)
                {
                    var __as_string = LineWidthSource_object as string; if (__as_string != null) LineWidthSource = __as_string; else LineWidthSource = __converter.ChangeType<string>(LineWidthSource_object);
                }
                else LineWidthSource = null;}
            {
                // BorderWidthSource is null when absent.
                var BorderWidthSource_object = __store.GetPropertyObject("BorderWidthSource");
                if (BorderWidthSource_object != null)
                {
                    var __as_string = BorderWidthSource_object as string; if (__as_string != null) BorderWidthSource = __as_string; else BorderWidthSource = __converter.ChangeType<string>(BorderWidthSource_object);
                }
                else BorderWidthSource = null;}
            {
                // LineDashStyleSource is a string, not the LineDashStyle enum, so no enum
                // conversion applies here.
                var LineDashStyleSource_object = __store.GetPropertyObject("LineDashStyleSource");
                if (LineDashStyleSource_object != null)
                {
                    var __as_string = LineDashStyleSource_object as string; if (__as_string != null) LineDashStyleSource = __as_string; else LineDashStyleSource = __converter.ChangeType<string>(LineDashStyleSource_object);
                }
                else LineDashStyleSource = null;}
            {
                // MarkerStyleSource uses the same string rule.
                var MarkerStyleSource_object = __store.GetPropertyObject("MarkerStyleSource");
                if (MarkerStyleSource_object != null)
                {
                    var __as_string = MarkerStyleSource_object as string; if (__as_string != null) MarkerStyleSource = __as_string; else MarkerStyleSource = __converter.ChangeType<string>(MarkerStyleSource_object);
                }
                else MarkerStyleSource = null;}
            {
                // MarkerColorSource is null when absent.
                var MarkerColorSource_object = __store.GetPropertyObject("MarkerColorSource");
                if (MarkerColorSource_object != null)
                {
                    var __as_string = MarkerColorSource_object as string; if (__as_string != null) MarkerColorSource = __as_string; else MarkerColorSource = __converter.ChangeType<string>(MarkerColorSource_object);
                }
                else MarkerColorSource = null;}
            {
                // MarkerSizeSource uses the same string rule.
                var MarkerSizeSource_object = __store.GetPropertyObject("MarkerSizeSource");
                if (MarkerSizeSource_object != null)
                {
                    var __as_string = MarkerSizeSource_object as string; if (__as_string != null) MarkerSizeSource = __as_string; else MarkerSizeSource = __converter.ChangeType<string>(MarkerSizeSource_object);
                }
                else MarkerSizeSource = null;}
            {
                // The forecast Source strings follow, each read from its own key and cleared when
                // absent.
                var ForecastUpColorSource_object = __store.GetPropertyObject("ForecastUpColorSource");
                if (ForecastUpColorSource_object != null)
                {
                    var __as_string = ForecastUpColorSource_object as string; if (__as_string != null) ForecastUpColorSource = __as_string; else ForecastUpColorSource = __converter.ChangeType<string>(ForecastUpColorSource_object);
                }
                else ForecastUpColorSource = null;}
            {
                // ForecastDownColorSource uses the same rule.
                var ForecastDownColorSource_object = __store.GetPropertyObject("ForecastDownColorSource");
                if (ForecastDownColorSource_object != null)
                {
                    var __as_string = ForecastDownColorSource_object as string; if (__as_string != null) ForecastDownColorSource = __as_string; else ForecastDownColorSource = __converter.ChangeType<string>(ForecastDownColorSource_object);
                }
                else ForecastDownColorSource = null;}
            {
                // ForecastBorderColorSource uses the same rule.
                var ForecastBorderColorSource_object = __store.GetPropertyObject("ForecastBorderColorSource");
                if (ForecastBorderColorSource_object != null)
                {
                    var __as_string = ForecastBorderColorSource_object as string; if (__as_string != null) ForecastBorderColorSource = __as_string; else ForecastBorderColorSource = __converter.ChangeType<string>(ForecastBorderColorSource_object);
                }
                else ForecastBorderColorSource = null;}
            {
                // ForecastLineWidthSource uses the same rule.
                var ForecastLineWidthSource_object = __store.GetPropertyObject("ForecastLineWidthSource");
                if (ForecastLineWidthSource_object != null)
                {
                    var __as_string = ForecastLineWidthSource_object as string; if (__as_string != null) ForecastLineWidthSource = __as_string; else ForecastLineWidthSource = __converter.ChangeType<string>(ForecastLineWidthSource_object);
                }
                else ForecastLineWidthSource = null;}
            {
                // ForecastBorderWidthSource uses the same rule.
                var ForecastBorderWidthSource_object = __store.GetPropertyObject("ForecastBorderWidthSource");
                if (ForecastBorderWidthSource_object != null)
                {
                    var __as_string = ForecastBorderWidthSource_object as string; if (__as_string != null) ForecastBorderWidthSource = __as_string; else ForecastBorderWidthSource = __converter.ChangeType<string>(ForecastBorderWidthSource_object);
                }
                else ForecastBorderWidthSource = null;}
            {
                // ForecastLineDashStyleSource uses the same rule.
                var ForecastLineDashStyleSource_object = __store.GetPropertyObject("ForecastLineDashStyleSource");
                if (ForecastLineDashStyleSource_object != null)
                {
                    var __as_string = ForecastLineDashStyleSource_object as string; if (__as_string != null) ForecastLineDashStyleSource = __as_string; else ForecastLineDashStyleSource = __converter.ChangeType<string>(ForecastLineDashStyleSource_object);
                }
                else ForecastLineDashStyleSource = null;}
            {
                // ForecastMarkerStyleSource uses the same rule.
                var ForecastMarkerStyleSource_object = __store.GetPropertyObject("ForecastMarkerStyleSource");
                if (ForecastMarkerStyleSource_object != null)
                {
                    var __as_string = ForecastMarkerStyleSource_object as string; if (__as_string != null) ForecastMarkerStyleSource = __as_string; else ForecastMarkerStyleSource = __converter.ChangeType<string>(ForecastMarkerStyleSource_object);
                }
                else ForecastMarkerStyleSource = null;}
            {
                // ForecastMarkerColorSource uses the same rule.
                var ForecastMarkerColorSource_object = __store.GetPropertyObject("ForecastMarkerColorSource");
                if (ForecastMarkerColorSource_object != null)
                {
                    var __as_string = ForecastMarkerColorSource_object as string; if (__as_string != null) ForecastMarkerColorSource = __as_string; else ForecastMarkerColorSource = __converter.ChangeType<string>(ForecastMarkerColorSource_object);
                }
                else ForecastMarkerColorSource = null;}
            {
                // ForecastMarkerSizeSource is the last forecast Source string.
                var ForecastMarkerSizeSource_object = __store.GetPropertyObject("ForecastMarkerSizeSource");
                if (ForecastMarkerSizeSource_object != null)
                {
                    var __as_string = ForecastMarkerSizeSource_object as string; if (__as_string != null) ForecastMarkerSizeSource = __as_string; else ForecastMarkerSizeSource = __converter.ChangeType<string>(ForecastMarkerSizeSource_object);
                }
                else ForecastMarkerSizeSource = null;}
            {
                // The legend-label Source strings follow. A non-string stored value is converted
                // to text.
                var LegendLabelTextColorSource_object = __store.GetPropertyObject("LegendLabelTextColorSource");
                if (LegendLabelTextColorSource_object != null)
                {
                    var __as_string = LegendLabelTextColorSource_object as string; if (__as_string != null) LegendLabelTextColorSource = __as_string; else LegendLabelTextColorSource = __converter.ChangeType<string>(LegendLabelTextColorSource_object);
                }
                else LegendLabelTextColorSource = null;}
            {
                // LegendLabelFontSource is a single key here, while the font itself was loaded
                // above as separate family, size, style, weight, and stretch properties.
                var LegendLabelFontSource_object = __store.GetPropertyObject("LegendLabelFontSource");
                if (LegendLabelFontSource_object != null)
                {
                    var __as_string = LegendLabelFontSource_object as string; if (__as_string != null) LegendLabelFontSource = __as_string; else LegendLabelFontSource = __converter.ChangeType<string>(LegendLabelFontSource_object);
                }
                else LegendLabelFontSource = null;}
            {
                // LegendLabelBorderColorSource uses the same rule.
                var LegendLabelBorderColorSource_object = __store.GetPropertyObject("LegendLabelBorderColorSource");
                if (LegendLabelBorderColorSource_object != null)
                {
                    var __as_string = LegendLabelBorderColorSource_object as string; if (__as_string != null) LegendLabelBorderColorSource = __as_string; else LegendLabelBorderColorSource = __converter.ChangeType<string>(LegendLabelBorderColorSource_object);
                }
                else LegendLabelBorderColorSource = null;}
            {
                // LegendLabelBorderWidthSource uses the same rule.
                var LegendLabelBorderWidthSource_object = __store.GetPropertyObject("LegendLabelBorderWidthSource");
                if (LegendLabelBorderWidthSource_object != null)
                {
                    var __as_string = LegendLabelBorderWidthSource_object as string; if (__as_string != null) LegendLabelBorderWidthSource = __as_string; else LegendLabelBorderWidthSource = __converter.ChangeType<string>(LegendLabelBorderWidthSource_object);
                }
                else LegendLabelBorderWidthSource = null;}
            {
                // LegendLabelBorderRoundingSource is a string even though its paired property is a
                // bool.
                var LegendLabelBorderRoundingSource_object = __store.GetPropertyObject("LegendLabelBorderRoundingSource");
                if (LegendLabelBorderRoundingSource_object != null)
                {
                    var __as_string = LegendLabelBorderRoundingSource_object as string; if (__as_string != null) LegendLabelBorderRoundingSource = __as_string; else LegendLabelBorderRoundingSource = __converter.ChangeType<string>(LegendLabelBorderRoundingSource_object);
                }
                else LegendLabelBorderRoundingSource = null;}
            {
                // LegendLabelMarginSource uses the same rule.
                var LegendLabelMarginSource_object = __store.GetPropertyObject("LegendLabelMarginSource");
                if (LegendLabelMarginSource_object != null)
                {
                    var __as_string = LegendLabelMarginSource_object as string; if (__as_string != null) LegendLabelMarginSource = __as_string; else LegendLabelMarginSource = __converter.ChangeType<string>(LegendLabelMarginSource_object);
                }
                else LegendLabelMarginSource = null;}
            {
                // The value-label Source strings follow the same layout as the legend ones.
                var ValueLabelTextColorSource_object = __store.GetPropertyObject("ValueLabelTextColorSource");
                if (ValueLabelTextColorSource_object != null)
                {
                    var __as_string = ValueLabelTextColorSource_object as string; if (__as_string != null) ValueLabelTextColorSource = __as_string; else ValueLabelTextColorSource = __converter.ChangeType<string>(ValueLabelTextColorSource_object);
                }
                else ValueLabelTextColorSource = null;}
            {
                // ValueLabelFontSource is one string key, loaded like the legend font Source.
                var ValueLabelFontSource_object = __store.GetPropertyObject("ValueLabelFontSource");
                if (ValueLabelFontSource_object != null)
                {
                    var __as_string = ValueLabelFontSource_object as string; if (__as_string != null) ValueLabelFontSource = __as_string; else ValueLabelFontSource = __converter.ChangeType<string>(ValueLabelFontSource_object);
                }
                else ValueLabelFontSource = null;}
            {
                // ValueLabelBorderColorSource uses the same rule.
                var ValueLabelBorderColorSource_object = __store.GetPropertyObject("ValueLabelBorderColorSource");
                if (ValueLabelBorderColorSource_object != null)
                {
                    var __as_string = ValueLabelBorderColorSource_object as string; if (__as_string != null) ValueLabelBorderColorSource = __as_string; else ValueLabelBorderColorSource = __converter.ChangeType<string>(ValueLabelBorderColorSource_object);
                }
                else ValueLabelBorderColorSource = null;}
            {
                // ValueLabelBorderWidthSource uses the same rule.
                var ValueLabelBorderWidthSource_object = __store.GetPropertyObject("ValueLabelBorderWidthSource");
                if (ValueLabelBorderWidthSource_object != null)
                {
                    var __as_string = ValueLabelBorderWidthSource_object as string; if (__as_string != null) ValueLabelBorderWidthSource = __as_string; else ValueLabelBorderWidthSource = __converter.ChangeType<string>(ValueLabelBorderWidthSource_object);
                }
                else ValueLabelBorderWidthSource = null;}
            {
                // ValueLabelBorderRoundingSource uses the same rule.
                var ValueLabelBorderRoundingSource_object = __store.GetPropertyObject("ValueLabelBorderRoundingSource");
                if (ValueLabelBorderRoundingSource_object != null)
                {
                    var __as_string = ValueLabelBorderRoundingSource_object as string; if (__as_string != null) ValueLabelBorderRoundingSource = __as_string; else ValueLabelBorderRoundingSource = __converter.ChangeType<string>(ValueLabelBorderRoundingSource_object);
                }
                else ValueLabelBorderRoundingSource = null;}
            {
                // ValueLabelMarginSource uses the same rule.
                var ValueLabelMarginSource_object = __store.GetPropertyObject("ValueLabelMarginSource");
                if (ValueLabelMarginSource_object != null)
                {
                    var __as_string = ValueLabelMarginSource_object as string; if (__as_string != null) ValueLabelMarginSource = __as_string; else ValueLabelMarginSource = __converter.ChangeType<string>(ValueLabelMarginSource_object);
                }
                else ValueLabelMarginSource = null;}
            {
                // The axis-value-label Source strings follow.
                var AxisValueLabelTextColorSource_object = __store.GetPropertyObject("AxisValueLabelTextColorSource");
                if (AxisValueLabelTextColorSource_object != null)
                {
                    var __as_string = AxisValueLabelTextColorSource_object as string; if (__as_string != null) AxisValueLabelTextColorSource = __as_string; else AxisValueLabelTextColorSource = __converter.ChangeType<string>(AxisValueLabelTextColorSource_object);
                }
                else AxisValueLabelTextColorSource = null;}
            {
                // AxisValueLabelFontSource is one string key for the axis label font.
                var AxisValueLabelFontSource_object = __store.GetPropertyObject("AxisValueLabelFontSource");
                if (AxisValueLabelFontSource_object != null)
                {
                    var __as_string = AxisValueLabelFontSource_object as string; if (__as_string != null) AxisValueLabelFontSource = __as_string; else AxisValueLabelFontSource = __converter.ChangeType<string>(AxisValueLabelFontSource_object);
                }
                else AxisValueLabelFontSource = null;}
            {
                // AxisValueLabelAlignmentSource is a string, not a TextAlignment value.
                var AxisValueLabelAlignmentSource_object = __store.GetPropertyObject("AxisValueLabelAlignmentSource");
                if (AxisValueLabelAlignmentSource_object != null)
                {
                    var __as_string = AxisValueLabelAlignmentSource_object as string; if (__as_string != null) AxisValueLabelAlignmentSource = __as_string; else AxisValueLabelAlignmentSource = __converter.ChangeType<string>(AxisValueLabelAlignmentSource_object);
                }
                else AxisValueLabelAlignmentSource = null;}
            {
                // AxisValueLabelBorderColorSource uses the same rule.
                var AxisValueLabelBorderColorSource_object = __store.GetPropertyObject("AxisValueLabelBorderColorSource");
                if (AxisValueLabelBorderColorSource_object != null)
                {
                    var __as_string = AxisValueLabelBorderColorSource_object as string; if (__as_string != null) AxisValueLabelBorderColorSource = __as_string; else AxisValueLabelBorderColorSource = __converter.ChangeType<string>(AxisValueLabelBorderColorSource_object);
                }
                else AxisValueLabelBorderColorSource = null;}
            {
                // AxisValueLabelBorderWidthSource uses the same rule.
                var AxisValueLabelBorderWidthSource_object = __store.GetPropertyObject("AxisValueLabelBorderWidthSource");
                if (AxisValueLabelBorderWidthSource_object != null)
                {
                    var __as_string = AxisValueLabelBorderWidthSource_object as string; if (__as_string != null) AxisValueLabelBorderWidthSource = __as_string; else AxisValueLabelBorderWidthSource = __converter.ChangeType<string>(AxisValueLabelBorderWidthSource_object);
                }
                else AxisValueLabelBorderWidthSource = null;}
            {
                // AxisValueLabelBorderRoundingSource uses the same rule.
                var AxisValueLabelBorderRoundingSource_object = __store.GetPropertyObject("AxisValueLabelBorderRoundingSource");
                if (AxisValueLabelBorderRoundingSource_object != null)
                {
                    var __as_string = AxisValueLabelBorderRoundingSource_object as string; if (__as_string != null) AxisValueLabelBorderRoundingSource = __as_string; else AxisValueLabelBorderRoundingSource = __converter.ChangeType<string>(AxisValueLabelBorderRoundingSource_object);
                }
                else AxisValueLabelBorderRoundingSource = null;}
            {
                // AxisValueLabelMarginSource uses the same rule.
                var AxisValueLabelMarginSource_object = __store.GetPropertyObject("AxisValueLabelMarginSource");
                if (AxisValueLabelMarginSource_object != null)
                {
                    var __as_string = AxisValueLabelMarginSource_object as string; if (__as_string != null) AxisValueLabelMarginSource = __as_string; else AxisValueLabelMarginSource = __converter.ChangeType<string>(AxisValueLabelMarginSource_object);
                }
                else AxisValueLabelMarginSource = null;}
            {
                // AxisValueLabelHorizontalAlignmentSource is a string, not a HorizontalAlignment
                // value.
                var AxisValueLabelHorizontalAlignmentSource_object = __store.GetPropertyObject("AxisValueLabelHorizontalAlignmentSource");
                if (AxisValueLabelHorizontalAlignmentSource_object != null)
                {
                    var __as_string = AxisValueLabelHorizontalAlignmentSource_object as string; if (__as_string != null) AxisValueLabelHorizontalAlignmentSource = __as_string; else AxisValueLabelHorizontalAlignmentSource = __converter.ChangeType<string>(AxisValueLabelHorizontalAlignmentSource_object);
                }
                else AxisValueLabelHorizontalAlignmentSource = null;}
            {
                // The gradient Source strings come last. They are plain strings read from the flat
                // store, not nested trees.
                var GradientColorSource_object = __store.GetPropertyObject("GradientColorSource");
                if (GradientColorSource_object != null)
                {
                    var __as_string = GradientColorSource_object as string; if (__as_string != null) GradientColorSource = __as_string; else GradientColorSource = __converter.ChangeType<string>(GradientColorSource_object);
                }
                else GradientColorSource = null;}
            {
                // ForecastGradientColorSource uses the same rule.
                var ForecastGradientColorSource_object = __store.GetPropertyObject("ForecastGradientColorSource");
                if (ForecastGradientColorSource_object != null)
                {
                    var __as_string = ForecastGradientColorSource_object as string; if (__as_string != null) ForecastGradientColorSource = __as_string; else ForecastGradientColorSource = __converter.ChangeType<string>(ForecastGradientColorSource_object);
                }
                else ForecastGradientColorSource = null;}
            {
                // LegendLabelBackgroundSource uses the same rule.
                var LegendLabelBackgroundSource_object = __store.GetPropertyObject("LegendLabelBackgroundSource");
                if (LegendLabelBackgroundSource_object != null)
                {
                    var __as_string = LegendLabelBackgroundSource_object as string; if (__as_string != null) LegendLabelBackgroundSource = __as_string; else LegendLabelBackgroundSource = __converter.ChangeType<string>(LegendLabelBackgroundSource_object);
                }
                else LegendLabelBackgroundSource = null;}
            {
                // ValueLabelBackgroundSource uses the same rule.
                var ValueLabelBackgroundSource_object = __store.GetPropertyObject("ValueLabelBackgroundSource");
                if (ValueLabelBackgroundSource_object != null)
                {
                    var __as_string = ValueLabelBackgroundSource_object as string; if (__as_string != null) ValueLabelBackgroundSource = __as_string; else ValueLabelBackgroundSource = __converter.ChangeType<string>(ValueLabelBackgroundSource_object);
                }
                else ValueLabelBackgroundSource = null;}
            {
                // AxisValueLabelBackgroundSource is the last property read from the store.
                var AxisValueLabelBackgroundSource_object = __store.GetPropertyObject("AxisValueLabelBackgroundSource");
                if (AxisValueLabelBackgroundSource_object != null)
                {
                    var __as_string = AxisValueLabelBackgroundSource_object as string; if (__as_string != null) AxisValueLabelBackgroundSource = __as_string; else AxisValueLabelBackgroundSource = __converter.ChangeType<string>(AxisValueLabelBackgroundSource_object);
                }
                else AxisValueLabelBackgroundSource = null;}
            {
                // The notification runs only after every property block has finished, so a handler
                // sees the fully loaded state. It must stay last: anything placed after it would
                // be set after the notification fired.
                var this_ISTPS = this as IManuscriptPropertiesState;
                // The call is made only if this object implements IManuscriptPropertiesState.
                // Otherwise it is skipped without error.
                if (this_ISTPS != null) this_ISTPS.DoneSettingPropertiesFromSet();
            }
        }
    }
}
#pragma warning restore 0169,0219,0105,1573,1591
