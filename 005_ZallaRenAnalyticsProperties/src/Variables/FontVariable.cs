/*
 * Holds a font setting as six properties (family, size, style, weight, stretch, unit) that can be
 * copied to other variables, read by field name, watched for changes and loaded from a property
 * store. Each setter goes through UpdateProperty, so UpdateValue, ApplyTo and the load path all
 * change values the same way a direct assignment does. Loading reads each property by name from
 * the store, then tries an IPropertyDefault value, and only then uses the default named in the
 * property's attribute. The static constructor registers ApplyVariablesGenerated with
 * ManuscriptUtilities before the type is first used.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;
using System.Windows;
using System.Windows.Media;

namespace ZallaRen.AnalyticsProperties.Variables {
    public class FontVariable : DocumentVariable {
        /// <summary>
        /// These initial values match the attribute defaults (Arial, 8, Normal, Normal, Medium), so
        /// a variable that was never loaded looks like one loaded from an empty store, except for
        /// m_unit.
        /// </summary>
        private FontFamily m_family = new FontFamily("Arial");
        private double m_size = 8;
        private FontStyle m_style = FontStyles.Normal;
        private FontWeight m_weight = FontWeights.Normal;
        private FontStretch m_stretch = FontStretches.Medium;
        /// <summary>
        /// Left at the enum's default value until loaded; the load path falls back to
        /// FontUnit.Point when the store and any IPropertyDefault give nothing.
        /// </summary>
        private FontUnit m_unit;

        /// <summary>
        /// The default is a string, and the load fallback converts it to a FontFamily through the
        /// converter rather than using it as is.
        /// </summary>
        [ManuscriptProperty("Family", Default="Arial")]
        public FontFamily Family {
            get { return m_family; }
            set { UpdateProperty(ref m_family, value); }
        }

        /// <summary>
        /// Unlike the string defaults of the other font properties, this default is a plain double,
        /// and the load fallback assigns 8.0 with no converter call.
        /// </summary>
        [ManuscriptProperty("Size", Default=8.0)]
        public double Size {
            get { return m_size; }
            set { UpdateProperty(ref m_size, value); }
        }

        /// <summary>
        /// Style, Weight and Stretch take their defaults as names, which the converter must turn
        /// into the WPF FontStyle, FontWeight and FontStretch structs when nothing else gives a
        /// value.
        /// </summary>
        [ManuscriptProperty("Style", Default = "Normal")]
        public FontStyle Style {
            get { return m_style; }
            set { UpdateProperty(ref m_style, value); }
        }

        [ManuscriptProperty("Weight", Default = "Normal")]
        public FontWeight Weight {
            get { return m_weight; }
            set { UpdateProperty(ref m_weight, value); }
        }

        [ManuscriptProperty("Stretch", Default="Medium")]
        public FontStretch Stretch {
            get { return m_stretch; }
            set { UpdateProperty(ref m_stretch, value); }
        }

        /// <summary>
        /// The default is already a FontUnit, so the load fallback assigns FontUnit.Point directly.
        /// </summary>
        [ManuscriptProperty("Unit", Default=FontUnit.Point)]
        public FontUnit Unit {
            get { return m_unit; }
            set { UpdateProperty(ref m_unit, value); }
        }

        /// <summary>
        /// Returns a fixed name; InstanceType below returns the matching VariableType.Font.
        /// </summary>
        public override string TypeName { get { return "Font"; } }

        public override VariableType InstanceType { get { return VariableType.Font; } }

        /// <summary>
        /// Copies all six properties from another FontVariable through the setters, in declaration
        /// order; for null or any other variable kind the type pattern fails and nothing happens.
        /// </summary>
        public override void UpdateValue(DocumentVariable variable) {
            if (variable is FontVariable fontVariable) {
                Family = fontVariable.Family;
                Size = fontVariable.Size;
                Style = fontVariable.Style;
                Weight = fontVariable.Weight;
                Stretch = fontVariable.Stretch;
                Unit = fontVariable.Unit;
            }
        }

        /// <summary>
        /// Matches the exact, case-sensitive property name and returns the value boxed; the type
        /// argument is not used, so "Size" returns the size while "size" or an unknown name returns
        /// null.
        /// </summary>
        public override object ValueFromField(Type type, string field) {
            return field switch {
                "Family" => Family,
                "Size" => Size,
                "Style" => Style,
                "Weight" => Weight,
                "Stretch" => Stretch,
                "Unit" => Unit,
                _ => null,
            };
        }

        /// <summary>
        /// Adds an action to be called when a variable's value changes.
        /// </summary>
        /// <param name="action">An action.</param>
        public override void AddUpdateCallback(Action action) {
            // Registers the same action under each of the six property names, so a change to any
            // of them reaches it; a new property must get its own Observe call here to be watched.
            Observe("Family", action);
            Observe("Size", action);
            Observe("Style", action);
            Observe("Weight", action);
            Observe("Stretch", action);
            Observe("Unit", action);
        }

        static FontVariable() {
            // Runs once, before the first use of FontVariable, and registers
            // ApplyVariablesGenerated for this type with ManuscriptUtilities.
            ManuscriptUtilities.RegisterApplyVariables<FontVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies the variable.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory">The record factory.</param>
        /// <param name="filter">Function that returns <c>true</c> if a property should be applied to the target. Signature is function(variable, propertyName).</param>
        /// <exception cref="ArgumentNullException">Thrown if the target is <c>null</c>.</exception>
        public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            // Null is rejected before base.ApplyTo, so the base never receives a null target.
            if (target == null) {
                throw new ArgumentNullException("target");
            }
            // The base step runs for a target of any kind; only then does a non-font target return
            // early, so it still gets whatever the base copies.
            base.ApplyTo(target, recordFactory, filter);

            if (target is not FontVariable variable) {
                return;
            }

            // Each property is copied only when there is no filter or the filter, given this
            // source and the property name, returns true; for example, a filter that accepts only
            // "Size" copies the size and leaves the other five target properties unchanged.
            if (filter == null || filter(this, "Family")) {
                variable.Family = Family;
            }

            if (filter == null || filter(this, "Size")) {
                variable.Size = Size;
            }

            if (filter == null || filter(this, "Style")) {
                variable.Style = Style;
            }

            if (filter == null || filter(this, "Weight")) {
                variable.Weight = Weight;
            }

            if (filter == null || filter(this, "Stretch")) {
                variable.Stretch = Stretch;
            }

            if (filter == null || filter(this, "Unit")) {
                variable.Unit = Unit;
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            // Base properties load first, then these six; DoneSettingPropertiesFromSet is called
            // last, and only when this object implements IManuscriptPropertiesState.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            DoLoad();
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

            void DoLoad() {
                {
                    // Every block uses the same order: a non-null store value wins and is
                    // converted only when it is not already the property's type; otherwise an
                    // IPropertyDefault default is used; otherwise the attribute default. For
                    // example, a stored boxed 12.0 goes straight into Size, while a stored value
                    // of any other type goes through ChangeType<double>.
                    var __obj_Family = __store.GetPropertyObject("Family");
                    if(__obj_Family != null) {
                        if(__obj_Family is System.Windows.Media.FontFamily __obj_Family__typed) {
                            Family = __obj_Family__typed;
                        } else 
 {
				Family = __converter.ChangeType<System.Windows.Media.FontFamily>(__obj_Family);
			}
                    } else if(this is IPropertyDefault __obj_Family__default && __obj_Family__default.HasDefaultValue("Family")) {
                        var __value_Family = __obj_Family__default.GetDefaultValue("Family");
                        if(__value_Family is System.Windows.Media.FontFamily __value_Family__typed) {
                            Family = __value_Family__typed;
                        } else if(__value_Family != null) {
				Family = __converter.ChangeType<System.Windows.Media.FontFamily>(__value_Family);
			} else {
                            // Family is a reference type, so a null default clears it; for the
                            // value-typed properties below, a null default leaves the current
                            // value as it is.
                            Family = null;
                        }
                    } else {
// With no stored value and no IPropertyDefault default, the attribute's "Arial" string is
// converted to a FontFamily.
Family = __converter.ChangeType<System.Windows.Media.FontFamily>("Arial");
                    }
                }
                {
                    var __obj_Size = __store.GetPropertyObject("Size");
                    if(__obj_Size != null) {
                        if(__obj_Size is double __obj_Size__typed) {
                            Size = __obj_Size__typed;
                        } else 
 {
				Size = __converter.ChangeType<double>(__obj_Size);
			}
                    } else if(this is IPropertyDefault __obj_Size__default && __obj_Size__default.HasDefaultValue("Size")) {
                        var __value_Size = __obj_Size__default.GetDefaultValue("Size");
                        if(__value_Size is double __value_Size__typed) {
                            Size = __value_Size__typed;
                        } else if(__value_Size != null) {
				Size = __converter.ChangeType<double>(__value_Size);
			}
                    } else {
// A literal equal to the Size attribute default, so no conversion is needed.
Size = 8.0;
                    }
                }
                {
                    var __obj_Style = __store.GetPropertyObject("Style");
                    if(__obj_Style != null) {
                        if(__obj_Style is System.Windows.FontStyle __obj_Style__typed) {
                            Style = __obj_Style__typed;
                        } else 
 {
				Style = __converter.ChangeType<System.Windows.FontStyle>(__obj_Style);
			}
                    } else if(this is IPropertyDefault __obj_Style__default && __obj_Style__default.HasDefaultValue("Style")) {
                        var __value_Style = __obj_Style__default.GetDefaultValue("Style");
                        if(__value_Style is System.Windows.FontStyle __value_Style__typed) {
                            Style = __value_Style__typed;
                        } else if(__value_Style != null) {
				Style = __converter.ChangeType<System.Windows.FontStyle>(__value_Style);
			}
                    } else {
// "Normal" is converted to a FontStyle; Weight and Stretch below convert "Normal" and "Medium" in
// the same way.
Style = __converter.ChangeType<System.Windows.FontStyle>("Normal");
                    }
                }
                {
                    var __obj_Weight = __store.GetPropertyObject("Weight");
                    if(__obj_Weight != null) {
                        if(__obj_Weight is System.Windows.FontWeight __obj_Weight__typed) {
                            Weight = __obj_Weight__typed;
                        } else 
 {
				Weight = __converter.ChangeType<System.Windows.FontWeight>(__obj_Weight);
			}
                    } else if(this is IPropertyDefault __obj_Weight__default && __obj_Weight__default.HasDefaultValue("Weight")) {
                        var __value_Weight = __obj_Weight__default.GetDefaultValue("Weight");
                        if(__value_Weight is System.Windows.FontWeight __value_Weight__typed) {
                            Weight = __value_Weight__typed;
                        } else if(__value_Weight != null) {
				Weight = __converter.ChangeType<System.Windows.FontWeight>(__value_Weight);
			}
                    } else {
Weight = __converter.ChangeType<System.Windows.FontWeight>("Normal");
                    }
                }
                {
                    var __obj_Stretch = __store.GetPropertyObject("Stretch");
                    if(__obj_Stretch != null) {
                        if(__obj_Stretch is System.Windows.FontStretch __obj_Stretch__typed) {
                            Stretch = __obj_Stretch__typed;
                        } else 
 {
				Stretch = __converter.ChangeType<System.Windows.FontStretch>(__obj_Stretch);
			}
                    } else if(this is IPropertyDefault __obj_Stretch__default && __obj_Stretch__default.HasDefaultValue("Stretch")) {
                        var __value_Stretch = __obj_Stretch__default.GetDefaultValue("Stretch");
                        if(__value_Stretch is System.Windows.FontStretch __value_Stretch__typed) {
                            Stretch = __value_Stretch__typed;
                        } else if(__value_Stretch != null) {
				Stretch = __converter.ChangeType<System.Windows.FontStretch>(__value_Stretch);
			}
                    } else {
Stretch = __converter.ChangeType<System.Windows.FontStretch>("Medium");
                    }
                }
                {
                    var __obj_Unit = __store.GetPropertyObject("Unit");
                    if(__obj_Unit != null) {
                        if(__obj_Unit is ZallaRen.AnalyticsProperties.Analyses.FontUnit __obj_Unit__typed) {
                            Unit = __obj_Unit__typed;
                        } else 
 {
				Unit = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.FontUnit>(__obj_Unit);
			}
                    } else if(this is IPropertyDefault __obj_Unit__default && __obj_Unit__default.HasDefaultValue("Unit")) {
                        var __value_Unit = __obj_Unit__default.GetDefaultValue("Unit");
                        if(__value_Unit is ZallaRen.AnalyticsProperties.Analyses.FontUnit __value_Unit__typed) {
                            Unit = __value_Unit__typed;
                        } else if(__value_Unit != null) {
				Unit = __converter.ChangeType<ZallaRen.AnalyticsProperties.Analyses.FontUnit>(__value_Unit);
			}
                    } else {
// Assigned directly, since the value is already of the property's type.
Unit = ZallaRen.AnalyticsProperties.Analyses.FontUnit.Point;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the store, variables and converter unchanged to
        /// ManuscriptUtilities.ApplyVariables, with typeof(DocumentVariable) as the type argument.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter) {
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable), __store, __variables, __converter);
        }
    }
}
