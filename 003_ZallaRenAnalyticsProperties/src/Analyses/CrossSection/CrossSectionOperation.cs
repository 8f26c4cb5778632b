/*
 * Holds one cross-section operation: a chosen function with its percentile Parameter and
 * correlation Length, tied to a screen channel through ChannelId. Setters raise change
 * notifications for the property and for the display text derived from it. GetOperandDescription,
 * FunctionDescription and FunctionName turn the state into text, and Validate checks the operand
 * ranges. ApplyTo copies the base state and then each own property to another operation,
 * optionally filtered by name. LoadRecordFromStoreGenerated fills the object from a property store
 * after the base class has loaded its part, and the static constructor registers the variable
 * handler.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.CrossSection
{
    /// <summary>
    /// Derives from ChannelsPropertiesBase with CrossSectionSeriesDefinition as its type argument,
    /// so ApplyTo and the load routine both chain to that base before handling the properties
    /// declared here.
    /// </summary>
    [Manuscript(Description = "Model operation")]
    public class CrossSectionOperation: ChannelsPropertiesBase<CrossSectionSeriesDefinition>, IChannelItem
    {
        /// <summary>
        /// Read directly by GetOperandDescription and FunctionDescription; change it only through
        /// Function so that the three dependent notifications fire.
        /// </summary>
        private CrossSectionFunction m_function;
        /// <summary>
        /// Starts at 50.0, the same value as the attribute default and the load fallback; keep the
        /// three in step.
        /// </summary>
        private double m_parameter = 50.0;
        private int m_length = 22;
        /// <summary>
        /// Starts empty rather than null, but loading can still set it to null when
        /// IPropertyDefault supplies a null default.
        /// </summary>
        private string m_customName = string.Empty;
        private bool m_isNewFormat;

        /// <summary> Screen channel id
        /// This must be first because it must be the first property to change when 
        /// paste command is invoked
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string ChannelId { get; set; }

        /// <summary>
        /// Forwards both ways to ChannelId, so the interface view and the public property can never
        /// hold different ids.
        /// </summary>
        string IChannelItem.AnalysisChannelId
        {
            get { return ChannelId; }
            set { ChannelId = value; }
        }

        [ManuscriptProperty("Relative storage index among all operations")]
        public int Index { get; set; }

        /// <summary>
        /// Changing the function also changes the text of FunctionDescription and FunctionName, so
        /// the setter raises notifications for all three; assigning the current value raises none.
        /// </summary>
        [ManuscriptProperty("Operation function", Default = CrossSectionFunction.None)]
        public CrossSectionFunction Function
        {
            get { return m_function; }
            set
            {
                if (m_function != value)
                {
                    m_function = value;
                    OnPropertyChanged(nameof(Function));
                    OnPropertyChanged(nameof(FunctionDescription));
                    OnPropertyChanged(nameof(FunctionName));
                }
            }
        }

        [ManuscriptProperty("Operation name", Default = "")]
        public string CustomName
        {
            get
            {
                return m_customName;
            }
            set
            {
                UpdateProperty(ref m_customName, value);
            }
        }


        /// <summary>
        /// Used as the percentile for Percentile and as the tail percentage for the two tail-mean
        /// functions; for those, Validate accepts it only strictly between 0 and 100.
        /// </summary>
        [ManuscriptProperty("Operation function parameter", Default = 50.0)]
        public double Parameter
        {
            get { return m_parameter; }
            set
            {
                if (m_parameter != value)
                {
                    m_parameter = value;

                    OnPropertyChanged(nameof(Parameter));
                    // FunctionName includes Parameter when Function is Percentile, for example
                    // "Percentile 25", so its text is refreshed here too.
                    OnPropertyChanged(nameof(FunctionName));
                }
            }
        }

        /// <summary>
        /// Only checked for the two correlation functions, where Validate requires a value from 1
        /// to 59999.
        /// </summary>
        [ManuscriptProperty("Operation length parameter", Default = 22)]
        public int Length
        {
            get { return m_length; }
            set
            {
                if (m_length != value)
                {
                    m_length = value;

                    OnPropertyChanged(nameof(Length));
                    OnPropertyChanged(nameof(FunctionName));
                }
            }
        }

        [ManuscriptProperty("Operation is new", Default = false)]
        public bool IsNewFormat
        {
            get { return m_isNewFormat; }
            set
            {
                UpdateProperty(ref m_isNewFormat, value);
            }
        }
        
        /// <summary>
        /// Returns the operand that matters for the current function as text. Length is returned
        /// for the correlation functions and Parameter for Percentile and the tail means. Every
        /// other function, None included, gives null. Formatting uses the current culture, so a
        /// Parameter of 12.5 can come out as 12,5.
        /// </summary>
        public string GetOperandDescription()
        {
            switch (m_function)
            {
                case CrossSectionFunction.AverageCorrelation:
                case CrossSectionFunction.AverageAbsoluteCorrelation:
                    return Length.ToString(CultureInfo.CurrentCulture);

                case CrossSectionFunction.Percentile:
                case CrossSectionFunction.LowerPercentileMean:
                case CrossSectionFunction.UpperPercentileMean:
                    return Parameter.ToString(CultureInfo.CurrentCulture);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps each function to a readable label; any value without a case here, for example one
        /// cast from an integer, reads as Unknown.
        /// </summary>
        public string FunctionDescription
        {
            get
            {
                switch (m_function)
                {
                    case CrossSectionFunction.None:
                        return "None";

                    case CrossSectionFunction.High:
                        return "High";

                    case CrossSectionFunction.Low:
                        return "Low";

                    case CrossSectionFunction.Mean:
                        return "Mean";

                    case CrossSectionFunction.Median:
                        return "Median";

                    case CrossSectionFunction.StandardDeviation:
                        return "Standard deviation";

                    case CrossSectionFunction.Sum:
                        return "Sum";

                    case CrossSectionFunction.Product:
                        return "Product";

                    case CrossSectionFunction.Percentile:
                        return "Percentile";

                    case CrossSectionFunction.Count:
                        return "Count";

                    case CrossSectionFunction.CountValid:
                        return "Count valid";

                    case CrossSectionFunction.AverageCorrelation:
                        return "Average correlation";

                    case CrossSectionFunction.AverageAbsoluteCorrelation:
                        return "Average absolute correlation";

                    case CrossSectionFunction.LowerPercentileMean:
                        return "Lower tail mean";

                    case CrossSectionFunction.UpperPercentileMean:
                        return "Upper tail mean";

                    default:
                        return "Unknown";
                }
            }
        }

        /// <summary>
        /// Only Percentile gets its Parameter appended: Percentile with Parameter 90 gives
        /// "Percentile 90", while LowerPercentileMean with 10 gives just "Lower tail mean".
        /// </summary>
        public string FunctionName
        {
            get
            {
                if (Function == CrossSectionFunction.Percentile)
                {
                    return FunctionDescription + " " + Parameter.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    return FunctionDescription;
                }
            }
        }

        /// <summary> Get a clone of the function and its operands.
        /// NOTE: Key identifiers will not be copied, they will remain unique!
        /// </summary>
        public CrossSectionOperation Clone()
        {
            // The copy gets a new id from Manuscript.CreateChannelId, so it never shares the
            // source's ChannelId. Function, Parameter and Length are carried over through the
            // setters.
            return new CrossSectionOperation
            {
                ChannelId = Manuscript.CreateChannelId(),
                Function = Function,
                Parameter = Parameter,
                Length = Length
            };
        }

        /// <summary>
        /// Returns the first message that applies, or null when the operation passes. Bounds are
        /// exclusive: for Percentile, Parameter 100 fails and 99.9 passes; for the correlation
        /// functions, Length 60000 fails and 59999 passes. Since Function holds one value, at most
        /// one of the three checks can fire.
        /// </summary>
        [return: MaybeNull]
        public string Validate()
        {
            if (Function == CrossSectionFunction.Percentile)
            {
                if (Parameter <= 0.0 || Parameter >= 100.0)
                {
                    return "Percentile parameter must be greater than 0 and smaller than 100";
                }
            }

            if (Function == CrossSectionFunction.LowerPercentileMean || Function == CrossSectionFunction.UpperPercentileMean)
            {
                if (Parameter <= 0.0 || Parameter >= 100.0)
                {
                    return "Percentile mean parameter must be greater than 0 and smaller than 100";
                }
            }

            if (Function == CrossSectionFunction.AverageCorrelation || Function == CrossSectionFunction.AverageAbsoluteCorrelation)
            {
                if (Length <= 0 || Length >= 60000)
                {
                    return "Average correlation length must be greater than 0 and smaller than 60000";
                }
            }

            return null;
        }

        public override string ToString()
        {
            // Uses the invariant culture and the enum name, so a new operation with id X prints as
            // "None 50, idx: 0, chid: X"; a null ChannelId prints as nothing after "chid:".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}, idx: {2}, chid: {3}", Function, Parameter, Index, ChannelId);
        }

        static CrossSectionOperation()
        {
            // Runs once before the type is first used and registers ApplyVariablesGenerated for
            // this type with ManuscriptUtilities.
            ManuscriptUtilities.RegisterApplyVariables<CrossSectionOperation>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Apply changes to another target.
        /// </summary>
        /// <param name="target">Target where changes will apply to.</param>
        /// <param name="recordFactory">Factory for creating new records.</param>
        /// <param name="filter">Filter to choose which properties to collect.</param>
        public override void ApplyTo(ChannelsPropertiesBase<CrossSectionSeriesDefinition> target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // A null target throws before any state is copied.
            if (target == null)            
                throw new ArgumentNullException(nameof(target));
            
            // The base part is copied first. A target that is some other ChannelsPropertiesBase
            // subtype receives only that part, because the pattern match below fails and the
            // method returns.
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is CrossSectionOperation __target))
                return;

            // Each property is copied only when no filter is given or the filter, called with this
            // source and the property name, returns true. Assignments go through the target's
            // setters, so Function, Parameter and Length notify only when the value actually
            // differs.
            if (filter == null || filter(this, nameof(Index)))
                __target.Index = Index;

            if (filter == null || filter(this, nameof(Function)))
                __target.Function = Function;

            if (filter == null || filter(this, nameof(CustomName)))
                __target.CustomName = CustomName;

            if (filter == null || filter(this, nameof(Parameter)))
                __target.Parameter = Parameter;

            if (filter == null || filter(this, nameof(Length)))
                __target.Length = Length;

            if (filter == null || filter(this, nameof(IsNewFormat)))
                __target.IsNewFormat = IsNewFormat;
        }

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Variables are applied using the base type
            // ChannelsPropertiesBase<CrossSectionSeriesDefinition> rather than this type.
            ManuscriptUtilities.ApplyVariables(typeof(ChannelsPropertiesBase<CrossSectionSeriesDefinition>), __store, __variables, __converter);
        }

        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // The base class loads first. Each property below then takes the first of three
            // sources. A stored non-null value is cast directly when it already has the exact
            // boxed type and converted otherwise. Next comes a default from IPropertyDefault, when
            // this object implements it and has one. Last comes a fixed fallback.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);

            // A boxed int is cast directly; an Index stored as a boxed long or as text is not an
            // int and goes through ChangeType<int>.
            var __value_Index = __store.GetPropertyObject("Index");
            if (__value_Index != null)
            {
                if (__value_Index is int)
                {
                    var __typed_Index = (int)__value_Index;
                    Index = __typed_Index;
                }
                else
                {
                    Index = __converter.ChangeType<int>(__value_Index);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(Index)))
            {
                // A null default leaves Index as it was, since no branch assigns in that case; the
                // same holds for the other value-type properties.
                var __default = __d.GetDefaultValue(nameof(Index));
                if (__default is int)
                {
                    var __typed_Index = (int)__default;
                    Index = __typed_Index;
                }
                else if (__default != null)
                {
                    Index = __converter.ChangeType<int>(__default);
                }
            }
            else
            {
                // The fallback for Index is whatever the converter creates for int, not a literal.
                Index = (int)__converter.CreateType(typeof(int));
            }

            var __value_Function = __store.GetPropertyObject("Function");
            if (__value_Function != null)
            {
                if (__value_Function is CrossSectionFunction)
                {
                    var __typed_Function = (CrossSectionFunction)__value_Function;
                    Function = __typed_Function;
                }
                else
                {
                    Function = __converter.ChangeType<CrossSectionFunction>(__value_Function);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(Function)))
            {
                var __default = __d.GetDefaultValue(nameof(Function));
                if (__default is CrossSectionFunction)
                {
                    var __typed_Function = (CrossSectionFunction)__default;
                    Function = __typed_Function;
                }
                else if (__default != null)
                {
                    Function = __converter.ChangeType<CrossSectionFunction>(__default);
                }
            }
            else
            {
                Function = CrossSectionFunction.None;
            }

            var __value_CustomName = __store.GetPropertyObject("CustomName");
            if (__value_CustomName != null)
            {
                if (__value_CustomName is string __typed_CustomName)
                {
                    CustomName = __typed_CustomName;
                }
                else
                {
                    CustomName = __converter.ChangeType<string>(__value_CustomName);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(CustomName)))
            {
                var __default = __d.GetDefaultValue(nameof(CustomName));
                if (__default is string __typed_CustomName)
                {
                    CustomName = __typed_CustomName;
                }
                else if (__default != null)
                {
                    CustomName = __converter.ChangeType<string>(__default);
                }
                else
                {
                    // Unlike the value-type properties, CustomName takes a null default as null
                    // instead of keeping its old value.
                    CustomName = null;
                }
            }
            else
            {
                // The empty-string fallback matches the attribute default and the field
                // initializer.
                CustomName = "";
            }

            var __value_Parameter = __store.GetPropertyObject("Parameter");
            if (__value_Parameter != null)
            {
                if (__value_Parameter is double)
                {
                    var __typed_Parameter = (double)__value_Parameter;
                    Parameter = __typed_Parameter;
                }
                else
                {
                    // A Parameter stored as text or as another numeric type is turned into a
                    // double by the converter, for example a boxed int 25 becomes 25.0.
                    Parameter = __converter.ChangeType<double>(__value_Parameter);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(Parameter)))
            {
                var __default = __d.GetDefaultValue(nameof(Parameter));
                if (__default is double)
                {
                    var __typed_Parameter = (double)__default;
                    Parameter = __typed_Parameter;
                }
                else if (__default != null)
                {
                    Parameter = __converter.ChangeType<double>(__default);
                }
            }
            else
            {
                // This 50.0, and the 22 and false further down, repeat the attribute defaults and
                // field initializers; change them together.
                Parameter = 50.0;
            }

            var __value_Length = __store.GetPropertyObject("Length");
            if (__value_Length != null)
            {
                if (__value_Length is int)
                {
                    var __typed_Length = (int)__value_Length;
                    Length = __typed_Length;
                }
                else
                {
                    Length = __converter.ChangeType<int>(__value_Length);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(Length)))
            {
                var __default = __d.GetDefaultValue(nameof(Length));
                if (__default is int)
                {
                    var __typed_Length = (int)__default;
                    Length = __typed_Length;
                }
                else if (__default != null)
                {
                    Length = __converter.ChangeType<int>(__default);
                }
            }
            else
            {
                Length = 22;
            }

            var __value_IsNewFormat = __store.GetPropertyObject("IsNewFormat");
            if (__value_IsNewFormat != null)
            {
                if (__value_IsNewFormat is bool)
                {
                    var __typed_IsNewFormat = (bool)__value_IsNewFormat;
                    IsNewFormat = __typed_IsNewFormat;
                }
                else
                {
                    IsNewFormat = __converter.ChangeType<bool>(__value_IsNewFormat);
                }
            }
            else if (this is IPropertyDefault __d && __d.HasDefaultValue(nameof(IsNewFormat)))
            {
                var __default = __d.GetDefaultValue(nameof(IsNewFormat));
                if (__default is bool)
                {
                    var __typed_IsNewFormat = (bool)__default;
                    IsNewFormat = __typed_IsNewFormat;
                }
                else if (__default != null)
                {
                    IsNewFormat = __converter.ChangeType<bool>(__default);
                }
            }
            else
            {
                IsNewFormat = false;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

    }
}
