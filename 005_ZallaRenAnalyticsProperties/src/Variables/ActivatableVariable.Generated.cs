/*
 * Copies and loads the stored properties of ActivatableVariable. ApplyTo copies Dummy, Enabled,
 * Index and Variable onto another instance, each only when the optional filter allows that
 * property name. LoadRecordFromStoreGenerated sets Dummy, Enabled and Index from the property
 * store in that order, then signals that loading is done. The static constructor registers a
 * variable applier whose body is empty.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ZallaRen.Common;
using ZallaRen.AnalyticsProperties.Analyses;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables {
    /// <inheritdoc cref="global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable"/>
    public partial class ActivatableVariable : IGeneratedApplyProperties<ActivatableVariable>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <inheritdoc cref="global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget"/>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            // A target of another type fails the cast with InvalidCastException, while a null
            // target passes the cast and is rejected by ApplyTo.
            ApplyTo(((ActivatableVariable)target), recordFactory, filter);
        }
        /// <inheritdoc cref="global::ZallaRen.AnalyticsProperties.Variables.ActivatableVariable.ApplyTo"/>
        public virtual void ApplyTo(ActivatableVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if(target==null) { throw new ArgumentNullException(nameof(target)); }
            // The filter receives this source and the property name, and returning false skips
            // that property; a null filter copies all four.
            if(filter == null || filter(this, "Dummy")) {
                target.Dummy = this.Dummy;
            }
            if(filter == null || filter(this, "Enabled")) {
                target.Enabled = this.Enabled;
            }
            if(filter == null || filter(this, "Index")) {
                target.Index = this.Index;
            }
            if(filter == null || filter(this, "Variable")) {
                // Only the reference is copied, so source and target share one DocumentVariable;
                // Variable is not read from the store below.
                target.Variable = this.Variable;
            }
        }
          /// <summary>
          /// The body is empty, so the applier registered in the static constructor does nothing
          /// with the store, the variables or the converter.
          /// </summary>
          private static void ApplyVariablesGenerated (ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
          {
          }

        /// <inheritdoc cref="IGeneratedLoadRecord.LoadRecordFromStore"/>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory) {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }
        /// <inheritdoc cref="LoadRecordFromStore"/>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            {
                // Each block tries its sources in the same order: the stored value, then a default
                // from IPropertyDefault, then a fixed fallback.
                object value = __store.GetPropertyObject("Dummy");
                if(value != null)
                {
                    // A value already of the property's type is used as is, and anything else is
                    // handed to the converter.
                    if(value is bool __value)
                    {
                        Dummy = __value;
                    }
                    else
                    {
                        Dummy = __converter.ChangeType<bool>(value);
                    }
                }
                else if(this is IPropertyDefault __d && __d.HasDefaultValue("Dummy"))
                {
                    var def = __d.GetDefaultValue("Dummy");
                    if(def is bool __value)
                    {
                        Dummy = __value;
                    }
                    else if(def != null)
                    {
                        Dummy = __converter.ChangeType<bool>(def);
                    }
                }
                else
                {
                    // With neither a stored value nor a declared default, Dummy becomes false,
                    // even though its field initializer sets true.
                    Dummy = false;
                }
            }
            {
                object value = __store.GetPropertyObject("Enabled");
                if(value != null)
                {
                    if(value is bool __value)
                    {
                        Enabled = __value;
                    }
                    else
                    {
                        Enabled = __converter.ChangeType<bool>(value);
                    }
                }
                else if(this is IPropertyDefault __d && __d.HasDefaultValue("Enabled"))
                {
                    var def = __d.GetDefaultValue("Enabled");
                    if(def is bool __value)
                    {
                        Enabled = __value;
                    }
                    else if(def != null)
                    {
                        Enabled = __converter.ChangeType<bool>(def);
                    }
                }
                else
                {
                    Enabled = true;
                }
            }
            {
                object value = __store.GetPropertyObject("Index");
                if(value != null)
                {
                    if(value is int __value)
                    {
                        Index = __value;
                    }
                    else
                    {
                        Index = __converter.ChangeType<int>(value);
                    }
                }
                else if(this is IPropertyDefault __d && __d.HasDefaultValue("Index"))
                {
                    var def = __d.GetDefaultValue("Index");
                    if(def is int __value)
                    {
                        Index = __value;
                    }
                    else if(def != null)
                    {
                        Index = __converter.ChangeType<int>(def);
                    }
                }
                else
                {
                    // Index falls back to what the converter creates for int rather than to a
                    // literal.
                    Index = (int)__converter.CreateType(typeof(int));
                }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        /// <summary>
        /// Runs once before the first instance or static access, so the applier is registered
        /// before any instance exists.
        /// </summary>
        static ActivatableVariable() {
            ManuscriptUtilities.RegisterApplyVariables<ActivatableVariable>(ApplyVariablesGenerated);
        }
    }
}
