/*
 * Holds four double edges (left, top, right, bottom) as a document variable and exposes them
 * together as a System.Windows.Thickness. Each edge follows the same path: it is set through
 * UpdateProperty, observed by name, copied by UpdateValue or by a filtered ApplyTo, and loaded
 * from the store with an IPropertyDefault fallback. None of the edge properties names an attribute
 * default, so the last load fallback asks the converter to create a double. The static constructor
 * registers ApplyVariablesGenerated with ManuscriptUtilities.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Extensions;
using System.Windows;

namespace ZallaRen.AnalyticsProperties.Variables {
    public class MarginVariable : DocumentVariable {
        /// <summary>
        /// These fields start at 0.0 and keep that value until they are set or loaded.
        /// </summary>
        private double Left_;
        private double Top_;
        private double Right_;
        private double Bottom_;

        /// <summary>
        /// No Default is given here, unlike the font properties, so the load path relies on the
        /// converter for the final fallback.
        /// </summary>
        [ManuscriptProperty("Left")]
        public double Left {
            get { return Left_; }
            set { UpdateProperty(ref Left_, value); }
        }

        [ManuscriptProperty("Top")]
        public double Top {
            get { return Top_; }
            set { UpdateProperty(ref Top_, value); }
        }

        [ManuscriptProperty("Right")]
        public double Right {
            get { return Right_; }
            set { UpdateProperty(ref Right_, value); }
        }

        [ManuscriptProperty("Bottom")]
        public double Bottom {
            get { return Bottom_; }
            set { UpdateProperty(ref Bottom_, value); }
        }
        /// <summary>
        /// InstanceType and TypeName both mark this as the margin kind of variable.
        /// </summary>
        public override VariableType InstanceType { get { return VariableType.Margin; } }

        public override string TypeName { get { return "Margin"; } }

        /// <summary>
        /// Ignores both arguments and builds a new Thickness on every call, in left, top, right,
        /// bottom order; for example Left 1, Top 2, Right 3, Bottom 4 gives Thickness(1, 2, 3, 4),
        /// a snapshot that does not follow later edits.
        /// </summary>
        public override object ValueFromField(Type type, string field) {
            return new Thickness(Left, Top, Right, Bottom);
        }

        /// <summary>
        /// Adds an action to be called when a variable's value changes.
        /// </summary>
        /// <param name="action">An action.</param>
        public override void AddUpdateCallback(Action action) {
            // The same action is registered under each of the four edge names, so a change to any
            // edge reaches it.
            Observe("Left", action);
            Observe("Top", action);
            Observe("Right", action);
            Observe("Bottom", action);
        }

        public override void UpdateValue(DocumentVariable variable) {
            // Copies all four edges through the setters from another MarginVariable; null or any
            // other kind is ignored.
            if (variable is MarginVariable marginVariabie) {
                Left = marginVariabie.Left;
                Top = marginVariabie.Top;
                Right = marginVariabie.Right;
                Bottom = marginVariabie.Bottom;
            }
        }

        static MarginVariable() {
            // Runs once, before the first use of the type, and registers ApplyVariablesGenerated
            // for MarginVariable.
            ManuscriptUtilities.RegisterApplyVariables<MarginVariable>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies the variable.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory">The record factory.</param>
        /// <param name="filter">Function that returns <c>true</c> if a property should be applied to the target. Signature is function(variable, propertyName).</param>
        /// <exception cref="ArgumentNullException">Thrown if the target is <c>null</c>.</exception>
        public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null) {
            if (target == null) {
                throw new ArgumentNullException("target");
            }
            // The base step runs before the kind check, so a target of another kind still receives
            // what the base copies.
            base.ApplyTo(target, recordFactory, filter);

            if (target is not MarginVariable variable) {
                return;
            }

            // Each edge is copied only when there is no filter or the filter accepts its name; a
            // filter that accepts just "Left" and "Right" copies the horizontal margins and leaves
            // Top and Bottom as they were.
            if (filter == null || filter(this, "Left")) {
                variable.Left = Left;
            }

            if (filter == null || filter(this, "Top")) {
                variable.Top = Top;
            }

            if (filter == null || filter(this, "Right")) {
                variable.Right = Right;
            }

            if (filter == null || filter(this, "Bottom")) {
                variable.Bottom = Bottom;
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            // Base properties load first, then the four edges; DoneSettingPropertiesFromSet runs
            // last, and only when this object implements IManuscriptPropertiesState.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            DoLoad();
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

            void DoLoad() {
                {
                    // A stored boxed double is used directly, and any other non-null stored value
                    // is passed to ChangeType<double>; only a missing value moves on to the
                    // default branches.
                    var __obj_Left = __store.GetPropertyObject("Left");
                    if(__obj_Left != null) {
                        if(__obj_Left is double __obj_Left__typed) {
                            Left = __obj_Left__typed;
                        } else 
 {
				Left = __converter.ChangeType<double>(__obj_Left);
			}
                    } else if(this is IPropertyDefault __obj_Left__default && __obj_Left__default.HasDefaultValue("Left")) {
                        var __value_Left = __obj_Left__default.GetDefaultValue("Left");
                        if(__value_Left is double __value_Left__typed) {
                            Left = __value_Left__typed;
                        } else if(__value_Left != null) {
				// A non-null default of another type, such as a string, is converted; a null
				// default leaves Left unchanged.
				Left = __converter.ChangeType<double>(__value_Left);
			}
                    } else {
// The converter is asked to create a double; the cast unboxes, so anything other than a boxed
// double causes a cast exception.
Left = (double)__converter.CreateType(typeof(double));
                    }
                }
                {
                    var __obj_Top = __store.GetPropertyObject("Top");
                    if(__obj_Top != null) {
                        if(__obj_Top is double __obj_Top__typed) {
                            Top = __obj_Top__typed;
                        } else 
 {
				Top = __converter.ChangeType<double>(__obj_Top);
			}
                    } else if(this is IPropertyDefault __obj_Top__default && __obj_Top__default.HasDefaultValue("Top")) {
                        var __value_Top = __obj_Top__default.GetDefaultValue("Top");
                        if(__value_Top is double __value_Top__typed) {
                            Top = __value_Top__typed;
                        } else if(__value_Top != null) {
				Top = __converter.ChangeType<double>(__value_Top);
			}
                    } else {
// Same fallback as for Left: the result must be a boxed double.
Top = (double)__converter.CreateType(typeof(double));
                    }
                }
                {
                    var __obj_Right = __store.GetPropertyObject("Right");
                    if(__obj_Right != null) {
                        if(__obj_Right is double __obj_Right__typed) {
                            Right = __obj_Right__typed;
                        } else 
 {
				Right = __converter.ChangeType<double>(__obj_Right);
			}
                    } else if(this is IPropertyDefault __obj_Right__default && __obj_Right__default.HasDefaultValue("Right")) {
                        var __value_Right = __obj_Right__default.GetDefaultValue("Right");
                        if(__value_Right is double __value_Right__typed) {
                            Right = __value_Right__typed;
                        } else if(__value_Right != null) {
				Right = __converter.ChangeType<double>(__value_Right);
			}
                    } else {
Right = (double)__converter.CreateType(typeof(double));
                    }
                }
                {
                    var __obj_Bottom = __store.GetPropertyObject("Bottom");
                    if(__obj_Bottom != null) {
                        if(__obj_Bottom is double __obj_Bottom__typed) {
                            Bottom = __obj_Bottom__typed;
                        } else 
 {
				Bottom = __converter.ChangeType<double>(__obj_Bottom);
			}
                    } else if(this is IPropertyDefault __obj_Bottom__default && __obj_Bottom__default.HasDefaultValue("Bottom")) {
                        var __value_Bottom = __obj_Bottom__default.GetDefaultValue("Bottom");
                        if(__value_Bottom is double __value_Bottom__typed) {
                            Bottom = __value_Bottom__typed;
                        } else if(__value_Bottom != null) {
				Bottom = __converter.ChangeType<double>(__value_Bottom);
			}
                    } else {
Bottom = (double)__converter.CreateType(typeof(double));
                    }
                }
            }
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter) {
            // Forwards to ManuscriptUtilities.ApplyVariables with typeof(DocumentVariable) as the
            // type argument.
            ManuscriptUtilities.ApplyVariables(typeof(global::ZallaRen.AnalyticsProperties.Analyses.DocumentVariable), __store, __variables, __converter);
        }
    }
}
