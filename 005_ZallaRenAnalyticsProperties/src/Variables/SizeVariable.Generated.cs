/*
 * Loading, copying and variable registration for SizeVariable. Loading runs the base loader first,
 * then reads Width and Height from the store in the same stored value, default and fallback order,
 * and signals completion. ApplyTo copies the base properties, then both sizes when the target is
 * also a SizeVariable. The registered applier forwards to ManuscriptUtilities.ApplyVariables with
 * typeof(DocumentVariable).
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables {
    public partial class SizeVariable
    {
          private static void ApplyVariablesGenerated (ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
          {
              ManuscriptUtilities.ApplyVariables(typeof(DocumentVariable), __store, __variables, __converter);
          }
        protected override void LoadRecordFromStoreGenerated (ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            // Inherited properties are loaded before Width and Height are set.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            {
                object value = __store.GetPropertyObject("Width");
                if(value != null)
                {
                    // A stored double is used directly, while a boxed int or any other type fails
                    // this check and goes through the converter.
                    if(value is double __value)
                    {
                        Width = __value;
                    }
                    else
                    {
                        Width = __converter.ChangeType<double>(value);
                    }
                }
                else if(this is IPropertyDefault __d && __d.HasDefaultValue("Width"))
                {
                    var def = __d.GetDefaultValue("Width");
                    if(def is double __value)
                    {
                        Width = __value;
                    }
                    else if(def != null)
                    {
                        Width = __converter.ChangeType<double>(def);
                    }
                }
                else
                {
                    // The final fallback comes from the converter's CreateType for double, not
                    // from a literal zero.
                    Width = (double)__converter.CreateType(typeof(double));
                }
            }
            {
                object value = __store.GetPropertyObject("Height");
                if(value != null)
                {
                    if(value is double __value)
                    {
                        Height = __value;
                    }
                    else
                    {
                        Height = __converter.ChangeType<double>(value);
                    }
                }
                else if(this is IPropertyDefault __d && __d.HasDefaultValue("Height"))
                {
                    var def = __d.GetDefaultValue("Height");
                    if(def is double __value)
                    {
                        Height = __value;
                    }
                    else if(def != null)
                    {
                        Height = __converter.ChangeType<double>(def);
                    }
                }
                else
                {
                    Height = (double)__converter.CreateType(typeof(double));
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        static SizeVariable() {
            ManuscriptUtilities.RegisterApplyVariables<SizeVariable>(ApplyVariablesGenerated);
        }
        public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            // A null target is rejected before the base copy runs.
            if(target==null) { throw new ArgumentNullException(nameof(target)); }
            base.ApplyTo(target, recordFactory, filter);
            // A target of another DocumentVariable type receives only the base properties, and
            // Width and Height are skipped.
            if(target is SizeVariable __typedTarget) {
                // The filter sees each property name, so it can keep Width while still copying
                // Height.
                if(filter == null || filter(this, "Width")) {
                    __typedTarget.Width = this.Width;
                }
                if(filter == null || filter(this, "Height")) {
                    __typedTarget.Height = this.Height;
                }
            }
        }
    }
}
