/*
 * Wraps a single GradientColor object as a document variable that can be copied, watched, read and
 * loaded from a property store. ApplyTo gives the target a new GradientColor that the record
 * factory creates and that is filled from the source, while UpdateValue passes on the source's own
 * instance. Loading reads a nested property tree stored under "GradientColor" and has the factory
 * build a record from it. It keeps the current value when the factory returns null.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables {
    public class GradientVariable : DocumentVariable {
        /// <summary>
        /// Starts as a new instance, so the getter returns non-null until null is assigned.
        /// </summary>
        private GradientColor m_gradientColor = new GradientColor();

        [ManuscriptNestedProperty(TreatAsValueType = true)]
        public GradientColor GradientColor {
            get { return m_gradientColor; }
            set { UpdateProperty(ref m_gradientColor, value); }
        }

        public override string TypeName { get { return "Gradient"; } }

        public override VariableType InstanceType { get { return VariableType.Gradient; } }

        /// <summary>
        /// Assigns the source's reference, so both variables then share one GradientColor object;
        /// null or a non-gradient argument is ignored.
        /// </summary>
        public override void UpdateValue(DocumentVariable variable) {
            if (variable is GradientVariable gradientVariable)
                GradientColor = gradientVariable.GradientColor;
        }

        /// <summary>
        /// Both arguments are ignored, and any field name returns the whole GradientColor object.
        /// </summary>
        public override object ValueFromField(Type type, string field) {
            return GradientColor;
        }

        /// <summary>
        /// Adds an action to be called when a variable's value changes.
        /// </summary>
        /// <param name="action">An action.</param>
        public override void AddUpdateCallback(Action action) {
            // Only the GradientColor property name is observed; nothing here registers for changes
            // inside the GradientColor object.
            Observe("GradientColor", action);
        }

        static GradientVariable() {
            // Runs once, before the first use of the type, and registers ApplyVariablesGenerated
            // for GradientVariable.
            ManuscriptUtilities.RegisterApplyVariables<GradientVariable>(ApplyVariablesGenerated);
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
            // The base step runs before the kind check, so a non-gradient target still receives
            // what the base copies.
            base.ApplyTo(target, recordFactory, filter);

            if (target is not GradientVariable variable) {
                return;
            }

            // When the filter rejects "GradientColor" the target keeps its current object;
            // otherwise the target gets a new instance, and its old one is not written into.
            if (filter == null || filter(this, "GradientColor")) {
                var __sourcePropertyNested_GradientColor = GradientColor;
                if(__sourcePropertyNested_GradientColor == null) {
                    // A null source object throws here instead of being copied across as null.
                    throw new ArgumentException("Nested property 'GradientColor' in source must not be null.");
                }
                var __destinationPropertyNested_GradientColor = variable.GradientColor;
                // The factory receives the type, the name and the source object; when it returns
                // null, a GradientColor made by its parameterless constructor is used instead.
                var __destinationPropertyNestedValue_GradientColor = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", __sourcePropertyNested_GradientColor) ?? Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.GradientColor>();
                if(__destinationPropertyNestedValue_GradientColor == null) {
                    throw new InvalidOperationException("Could not create nested value for GradientColor");
                }
                // Copies the source's nested properties into the new object using the same filter,
                // before the object is stored on the target.
                ManuscriptUtilities.ApplyProperties2<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(__sourcePropertyNested_GradientColor, __destinationPropertyNestedValue_GradientColor, recordFactory, filter);
                variable.GradientColor = __destinationPropertyNestedValue_GradientColor;
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            // Base properties load first, then the nested value; DoneSettingPropertiesFromSet runs
            // last, and only when this object implements IManuscriptPropertiesState.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            DoLoad();
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

            void DoLoad() {
                {
                    // The stored value must be an ImmutableSearchTree<string, object>; a missing
                    // value and a value of another type are both treated as absent.
                    var __store__nested_GradientColor = __store.GetPropertyObject("GradientColor") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                    ZallaRen.AnalyticsProperties.Analyses.GradientColor __record_GradientColor = null;
                    if(__store__nested_GradientColor == null) {
                        // Even with an empty tree the factory is still asked for a record, and
                        // LoadRecord still runs on any record it returns.
                        var __properties_GradientColor = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GradientColor", global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                        __record_GradientColor = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", __properties_GradientColor);
                        if(__record_GradientColor != null) {
                        ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__properties_GradientColor).LoadRecord(__record_GradientColor, __converter, __factory);
                        }
                    } else {
                        var __properties_GradientColor = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("GradientColor", __store__nested_GradientColor);
                        __record_GradientColor = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "GradientColor", __properties_GradientColor);
                        if(__record_GradientColor != null) {
                        ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__properties_GradientColor).LoadRecord(__record_GradientColor, __converter, __factory);
                        }
                    }
                    // If the factory returned null in either branch, the current GradientColor is
                    // kept.
                    if(__record_GradientColor != null) {
                        GradientColor = __record_GradientColor;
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
