/*
 * Wraps a single GradientColor object, exposed as PatternColor, as a document variable that can be
 * copied, watched, read and loaded from a property store. ApplyTo replaces the target's object
 * with a new GradientColor that the record factory creates and that is filled from the source,
 * while UpdateValue passes on the source's own reference. Loading reads a nested property tree
 * stored under "PatternColor" and builds a record from it through the factory. It keeps the
 * current value when no record is created.
 */
using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables {
    public class PatternVariable : DocumentVariable {
        /// <summary>
        /// Backs PatternColor and starts as a new instance, so the getter returns non-null until
        /// null is assigned.
        /// </summary>
        private GradientColor m_gradientColor = new GradientColor();

        [ManuscriptNestedProperty(TreatAsValueType = true)]
        public GradientColor PatternColor {
            get { return m_gradientColor; }
            set { UpdateProperty(ref m_gradientColor, value); }
        }

        public override string TypeName { get { return "Pattern"; } }

        public override VariableType InstanceType { get { return VariableType.Pattern; } }

        public override void UpdateValue(DocumentVariable variable) {
            // Assigns the source's reference, so both variables then share one GradientColor; null
            // or another variable kind is ignored.
            if (variable is PatternVariable patternVariable)
                PatternColor = patternVariable.PatternColor;
        }

        /// <summary>
        /// Adds an action to be called when a variable's value changes.
        /// </summary>
        /// <param name="action">An action.</param>
        public override void AddUpdateCallback(Action action) {
            // Only the PatternColor property name is observed, not changes inside the
            // GradientColor object.
            Observe("PatternColor", action);
        }

        public override object ValueFromField(Type type, string field) {
            // Both arguments are ignored, and any field name returns the whole PatternColor
            // object.
            return PatternColor;
        }

        static PatternVariable() {
            // Runs once, before the first use of the type, and registers ApplyVariablesGenerated
            // for PatternVariable.
            ManuscriptUtilities.RegisterApplyVariables<PatternVariable>(ApplyVariablesGenerated);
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
            // The base step runs before the kind check, so a non-pattern target still receives
            // what the base copies.
            base.ApplyTo(target, recordFactory, filter);

            if (target is not PatternVariable variable) {
                return;
            }

            // When the filter rejects "PatternColor" the target keeps its object; otherwise the
            // target gets a new one, and its old one is left unchanged.
            if (filter == null || filter(this, "PatternColor")) {
                var __sourcePropertyNested_PatternColor = PatternColor;
                if(__sourcePropertyNested_PatternColor == null) {
                    // A null source object throws instead of being copied across as null.
                    throw new ArgumentException("Nested property 'PatternColor' in source must not be null.");
                }
                var __destinationPropertyNested_PatternColor = variable.PatternColor;
                // The factory gets the GradientColor type, the name "PatternColor" and the source
                // object; a null result falls back to a parameterless-constructor instance.
                var __destinationPropertyNestedValue_PatternColor = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)recordFactory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "PatternColor", __sourcePropertyNested_PatternColor) ?? Activator.CreateInstance<ZallaRen.AnalyticsProperties.Analyses.GradientColor>();
                if(__destinationPropertyNestedValue_PatternColor == null) {
                    throw new InvalidOperationException("Could not create nested value for PatternColor");
                }
                // The nested properties are copied using the same filter as the outer call before
                // the new object is assigned to the target.
                ManuscriptUtilities.ApplyProperties2<ZallaRen.AnalyticsProperties.Analyses.GradientColor>(__sourcePropertyNested_PatternColor, __destinationPropertyNestedValue_PatternColor, recordFactory, filter);
                variable.PatternColor = __destinationPropertyNestedValue_PatternColor;
            }
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter, IRecordFactory __factory) {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Base properties load first, then PatternColor; DoneSettingPropertiesFromSet runs
            // last, and only for an IManuscriptPropertiesState.
            DoLoad();
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

            void DoLoad() {
                {
                    // A missing stored value and a value that is not an
                    // ImmutableSearchTree<string, object> are handled the same way, through the
                    // empty-tree branch.
                    var __store__nested_PatternColor = __store.GetPropertyObject("PatternColor") as global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>;
                    ZallaRen.AnalyticsProperties.Analyses.GradientColor __record_PatternColor = null;
                    if(__store__nested_PatternColor == null) {
                        // The factory is still asked for a record from the empty tree, and
                        // LoadRecord fills any record it returns.
                        var __properties_PatternColor = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("PatternColor", global::ZallaRen.Common.Collections.ImmutableSearchTree<string, object>.Empty);
                        __record_PatternColor = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "PatternColor", __properties_PatternColor);
                        if(__record_PatternColor != null) {
                        ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__properties_PatternColor).LoadRecord(__record_PatternColor, __converter, __factory);
                        }
                    } else {
                        var __properties_PatternColor = new ZallaRen.AnalyticsProperties.AnalysisChannelProperties("PatternColor", __store__nested_PatternColor);
                        __record_PatternColor = (ZallaRen.AnalyticsProperties.Analyses.GradientColor)__factory.Create(typeof(ZallaRen.AnalyticsProperties.Analyses.GradientColor), "PatternColor", __properties_PatternColor);
                        if(__record_PatternColor != null) {
                        ((ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase)__properties_PatternColor).LoadRecord(__record_PatternColor, __converter, __factory);
                        }
                    }
                    // When neither branch produced a record, the current PatternColor is kept.
                    if(__record_PatternColor != null) {
                        PatternColor = __record_PatternColor;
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
