/*
 * Holds the histogram-wide settings, namely the calculation method, the output unit and whether
 * lists are output, with the same filtered copy and load-from-store pattern as the channel
 * settings. HistogramPropertyLoader.TryLoad serves both loaders. It resolves a property from a
 * non-null stored value, then from a default declared by an owner implementing IPropertyDefault,
 * and then from the caller's fallback. Its boolean result tells the caller whether to assign at
 * all.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Histogram
{
    public class HistogramProperties : PropertyChangedBase, IGeneratedApplyProperties<HistogramProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Private Fields

        private HistogramCalculationMethod m_calculationMethod;
        private HistogramOutputUnit m_outputUnit;
        /// <summary>
        /// This is a plain auto-property that does not call UpdateProperty, so setting it raises no
        /// change notification here.
        /// </summary>
        [ManuscriptProperty("")]
        public bool OutputLists { get; set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Method used for calculating distribution.
        /// </summary>
        [ManuscriptProperty("The calculation method", Default = HistogramCalculationMethod.Density)]
        public HistogramCalculationMethod CalculationMethod
        {
            get
            {
                return m_calculationMethod;
            }
            set
            {
                this.UpdateProperty(ref m_calculationMethod, value, "CalculationMethod");
            }
        }

        /// <summary>
        /// Output unit type.
        /// </summary>
        [ManuscriptProperty("The output unit", Default = HistogramOutputUnit.Relative)]
        public HistogramOutputUnit OutputUnit
        {
            get
            {
                return m_outputUnit;
            }
            set
            {
                this.UpdateProperty(ref m_outputUnit, value, "OutputUnit");
            }
        }

        #endregion Public Properties

        static HistogramProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<HistogramProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The cast comes first, so a target of another type throws InvalidCastException. A null
        /// target passes the cast, and ApplyTo then throws ArgumentNullException.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((HistogramProperties)target, recordFactory, filter);
        }

        public virtual void ApplyTo(HistogramProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            if (filter == null || filter(this, "CalculationMethod"))
            {
                target.CalculationMethod = CalculationMethod;
            }
            if (filter == null || filter(this, "OutputUnit"))
            {
                target.OutputUnit = OutputUnit;
            }
            if (filter == null || filter(this, "OutputLists"))
            {
                target.OutputLists = OutputLists;
            }
        }

        /// <summary>
        /// The body is empty, so the variable application registered for this type sets nothing.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase store, IReadOnlyDictionary<string, DocumentVariable> variables, IConverter converter)
        {
        }

        /// <summary>
        /// This explicit interface entry point forwards to the virtual method, so subclasses can
        /// override loading and call the base.
        /// </summary>
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            LoadRecordFromStoreGenerated(store, converter, factory);
        }

        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory)
        {
            if (HistogramPropertyLoader.TryLoad<HistogramCalculationMethod>(store, converter, this, "CalculationMethod", () => HistogramCalculationMethod.Density, out HistogramCalculationMethod calculationMethod))
            {
                CalculationMethod = calculationMethod;
            }
            if (HistogramPropertyLoader.TryLoad<HistogramOutputUnit>(store, converter, this, "OutputUnit", () => HistogramOutputUnit.Relative, out HistogramOutputUnit outputUnit))
            {
                OutputUnit = outputUnit;
            }
            // The fallback asks the converter to create a bool and unboxes the result.
            if (HistogramPropertyLoader.TryLoad<bool>(store, converter, this, "OutputLists", () => (bool)converter.CreateType(typeof(bool)), out bool outputLists))
            {
                OutputLists = outputLists;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    internal static class HistogramPropertyLoader
    {
        /// <summary>
        /// Reads a property from the store, falling back to the declared default value or the given fallback.
        /// Returns false when the property must be left unchanged.
        /// </summary>
        internal static bool TryLoad<T>(ManuscriptPropertiesBase store, IConverter converter, object owner, string propertyName, Func<T> fallback, out T value)
        {
            // A non-null stored value is used directly when it is already a T, and is otherwise
            // converted. For example, a stored string for a double property goes through
            // ChangeType<double>.
            object stored = store.GetPropertyObject(propertyName);
            if (stored != null)
            {
                value = stored is T typedStored ? typedStored : ConverterExtensions.ChangeType<T>(converter, stored);
                return true;
            }

            // Only owners that implement IPropertyDefault and declare a default for this name
            // reach this branch. Every other case goes to the fallback.
            if (owner is IPropertyDefault propertyDefault && propertyDefault.HasDefaultValue(propertyName))
            {
                object defaultValue = propertyDefault.GetDefaultValue(propertyName);
                if (defaultValue is T typedDefault)
                {
                    value = typedDefault;
                    return true;
                }
                if (defaultValue != null)
                {
                    value = ConverterExtensions.ChangeType<T>(converter, defaultValue);
                    return true;
                }

                // For a null default, a reference type such as string is set to null and TryLoad
                // returns true. A value type such as double returns false, so the caller keeps the
                // current value.
                value = default(T);
                return !typeof(T).IsValueType;
            }

            // With no stored value and no declared default, the caller's fallback supplies the
            // value, for example 1.06 for BinWidth.
            value = fallback();
            return true;
        }
    }
}
