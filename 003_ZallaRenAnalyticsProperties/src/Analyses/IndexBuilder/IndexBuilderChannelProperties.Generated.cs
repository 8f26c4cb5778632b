/*
 * Carries the per-channel settings of a list channel: inclusion, a weight, numerator and
 * denominator flags, an optional weight series channel id, and a yearly flag. ApplyTo first lets
 * ListChannelBase copy its own part, then copies these six properties only when the target is also
 * an IndexBuilderChannelProperties. LoadRecordFromStoreGenerated loads the base properties first.
 * It then resolves each property in turn from the stored value, an IPropertyDefault default, or a
 * fixed fallback that matches the field initialiser. Variable substitution covers only the
 * ListChannelBase properties.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties.Analyses.IndexBuilder;
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using ZallaRen.Common.Extensions;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.IndexBuilder
{
    public class IndexBuilderChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Starts true, matching both the attribute default and the fallback used when loading, so
        /// a new channel is included.
        /// </summary>
        private bool m_isIncluded = true;
        [ManuscriptProperty("Include in index", Default = true)]
        public bool IsIncluded
        {
          get
          {
            return m_isIncluded;
          }

          set
          {
            UpdateProperty(ref m_isIncluded, value);
          }
        }

        /// <summary>
        /// Starts at 1, which matches the attribute default and the load fallback.
        /// </summary>
        private double m_weight = 1;
        [ManuscriptProperty("Weight", Default = 1)]
        public double Weight
        {
          get
          {
            return m_weight;
          }

          set
          {
            UpdateProperty(ref m_weight, value);
          }
        }

        /// <summary>
        /// Starts false; IsNumerator and IsDenominator are stored as two independent flags, and no
        /// code here keeps them exclusive.
        /// </summary>
        private bool m_isNumerator;
        [ManuscriptProperty("IsNumerator", Default = false)]
        public bool IsNumerator
        {
          get
          {
            return m_isNumerator;
          }

          set
          {
            UpdateProperty(ref m_isNumerator, value);
          }
        }

        /// <summary>
        /// Starts null. This is the only string setting of the class.
        /// </summary>
        private string m_weightSeriesChannelId;
        [ManuscriptProperty("WeightSeriesChannelId")]
        public string WeightSeriesChannelId
        {
          get
          {
            return m_weightSeriesChannelId;
          }

          set
          {
            UpdateProperty(ref m_weightSeriesChannelId, value);
          }
        }

        /// <summary>
        /// Starts false, independent of IsNumerator.
        /// </summary>
        private bool m_isDenominator;
        [ManuscriptProperty("IsDenominator", Default = false)]
        public bool IsDenominator
        {
          get
          {
            return m_isDenominator;
          }

          set
          {
            UpdateProperty(ref m_isDenominator, value);
          }
        }

        /// <summary>
        /// Starts false, matching the attribute default and the load fallback.
        /// </summary>
        private bool m_isYearly;
        [ManuscriptProperty("IsYearly", Default = false)]
        public bool IsYearly
        {
          get
          {
            return m_isYearly;
          }

          set
          {
            UpdateProperty(ref m_isYearly, value);
          }
        }
        
        /// <summary>
        /// Registers ApplyVariablesGenerated once for the type.
        /// </summary>
        static IndexBuilderChannelProperties()
        {
          ManuscriptUtilities.RegisterApplyVariables<IndexBuilderChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Overrides the base copy. The null check runs before base.ApplyTo, so a null target
        /// throws ArgumentNullException before anything is copied.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            // The base properties are copied first. If the target is a ListChannelBase of another
            // type, only those base properties are copied and the method returns.
            base.ApplyTo(target, recordFactory, filter);
            var _target = target as IndexBuilderChannelProperties;
            
            if (_target == null)
            {
                return;
            }
            
            // Each property is copied only when the filter is null or returns true for this
            // instance and the property name.
            if (filter == null || filter(this, nameof(IsIncluded)))
            {
                _target.IsIncluded = IsIncluded;
            }

            if (filter == null || filter(this, nameof(Weight)))
            {
                _target.Weight = Weight;
            }

            if (filter == null || filter(this, nameof(IsNumerator)))
            {
                _target.IsNumerator = IsNumerator;
            }

            if (filter == null || filter(this, nameof(WeightSeriesChannelId)))
            {
                _target.WeightSeriesChannelId = WeightSeriesChannelId;
            }

            if (filter == null || filter(this, nameof(IsDenominator)))
            {
                _target.IsDenominator = IsDenominator;
            }

            if (filter == null || filter(this, nameof(IsYearly)))
            {
                _target.IsYearly = IsYearly;
            }
        }

        /// <summary>
        /// Only ListChannelBase properties are substituted from document variables; none of the six
        /// settings here is taken from a variable.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }

        /// <summary>
        /// Loads the base properties first, then the six settings in declaration order, and each is
        /// resolved on its own.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A stored bool is assigned directly, and any other non-null value, such as the string
            // "false", goes through ChangeType<bool>.
            var __IsIncludedValue = __store.GetPropertyObject("IsIncluded");

            if (__IsIncludedValue != null)
            {
              if (__IsIncludedValue is bool __IsIncludedTypedValue)
              {
                IsIncluded = __IsIncludedTypedValue;
              }
              else
              {
                IsIncluded = __converter.ChangeType<bool>(__IsIncludedValue);
              }
            }
            else if (this is IPropertyDefault __IsIncludedPropertyDefault && __IsIncludedPropertyDefault.HasDefaultValue("IsIncluded"))
            {
              // Reached only when no IsIncluded value is stored and the instance supplies a
              // default. A null default leaves IsIncluded unchanged.
              var __defaultValue = __IsIncludedPropertyDefault.GetDefaultValue("IsIncluded");

              if (__defaultValue is bool __defaultTypedValue)
              {
                IsIncluded = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                IsIncluded = __converter.ChangeType<bool>(__defaultValue);
              }
            }
            else
            {
              // With no stored value and no default, IsIncluded is reset to true, so a value from
              // an earlier load is not kept.
              IsIncluded = true;
            }
              
            // Same priority as IsIncluded. A stored int such as 2 is converted rather than
            // unboxed, because unboxing an int as double would throw.
            var __WeightValue = __store.GetPropertyObject("Weight");

            if (__WeightValue != null)
            {
              if (__WeightValue is double __WeightTypedValue)
              {
                Weight = __WeightTypedValue;
              }
              else
              {
                Weight = __converter.ChangeType<double>(__WeightValue);
              }
            }
            else if (this is IPropertyDefault __WeightPropertyDefault && __WeightPropertyDefault.HasDefaultValue("Weight"))
            {
              var __defaultValue = __WeightPropertyDefault.GetDefaultValue("Weight");

              if (__defaultValue is double __defaultTypedValue)
              {
                Weight = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                Weight = __converter.ChangeType<double>(__defaultValue);
              }
            }
            else
            {
              // Fallback weight 1, the same as the field initialiser.
              Weight = 1;
            }
              
            // The flags are resolved independently. A store may set both IsNumerator and
            // IsDenominator to true, and both are loaded that way.
            var __IsNumeratorValue = __store.GetPropertyObject("IsNumerator");

            if (__IsNumeratorValue != null)
            {
              if (__IsNumeratorValue is bool __IsNumeratorTypedValue)
              {
                IsNumerator = __IsNumeratorTypedValue;
              }
              else
              {
                IsNumerator = __converter.ChangeType<bool>(__IsNumeratorValue);
              }
            }
            else if (this is IPropertyDefault __IsNumeratorPropertyDefault && __IsNumeratorPropertyDefault.HasDefaultValue("IsNumerator"))
            {
              var __defaultValue = __IsNumeratorPropertyDefault.GetDefaultValue("IsNumerator");

              if (__defaultValue is bool __defaultTypedValue)
              {
                IsNumerator = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                IsNumerator = __converter.ChangeType<bool>(__defaultValue);
              }
            }
            else
            {
              // Fallback false, so an IsNumerator missing from the store reads as false.
              IsNumerator = false;
            }
              
            // Stored strings are assigned as they are, and other non-null values go through
            // ChangeType<string>.
            var __WeightSeriesChannelIdValue = __store.GetPropertyObject("WeightSeriesChannelId");

            if (__WeightSeriesChannelIdValue != null)
            {
              if (__WeightSeriesChannelIdValue is string __WeightSeriesChannelIdTypedValue)
              {
                WeightSeriesChannelId = __WeightSeriesChannelIdTypedValue;
              }
              else
              {
                WeightSeriesChannelId = __converter.ChangeType<string>(__WeightSeriesChannelIdValue);
              }
            }
            else if (this is IPropertyDefault __WeightSeriesChannelIdPropertyDefault && __WeightSeriesChannelIdPropertyDefault.HasDefaultValue("WeightSeriesChannelId"))
            {
              var __defaultValue = __WeightSeriesChannelIdPropertyDefault.GetDefaultValue("WeightSeriesChannelId");

              // Unlike the bool and double settings, a null default here explicitly sets
              // WeightSeriesChannelId to null instead of leaving it unchanged.
              if (__defaultValue is string __defaultTypedValue)
              {
                WeightSeriesChannelId = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                WeightSeriesChannelId = __converter.ChangeType<string>(__defaultValue);
              }
              else
              {
                WeightSeriesChannelId = null;
              }
            }
            else
            {
              // With no stored value and no default, the weight series link is cleared.
              WeightSeriesChannelId = null;
            }
              
            // Same priority order as IsNumerator, with false as the final fallback.
            var __IsDenominatorValue = __store.GetPropertyObject("IsDenominator");

            if (__IsDenominatorValue != null)
            {
              if (__IsDenominatorValue is bool __IsDenominatorTypedValue)
              {
                IsDenominator = __IsDenominatorTypedValue;
              }
              else
              {
                IsDenominator = __converter.ChangeType<bool>(__IsDenominatorValue);
              }
            }
            else if (this is IPropertyDefault __IsDenominatorPropertyDefault && __IsDenominatorPropertyDefault.HasDefaultValue("IsDenominator"))
            {
              var __defaultValue = __IsDenominatorPropertyDefault.GetDefaultValue("IsDenominator");

              if (__defaultValue is bool __defaultTypedValue)
              {
                IsDenominator = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                IsDenominator = __converter.ChangeType<bool>(__defaultValue);
              }
            }
            else
            {
              IsDenominator = false;
            }
              
            // Same priority order as IsNumerator, with false as the final fallback.
            var __IsYearlyValue = __store.GetPropertyObject("IsYearly");

            if (__IsYearlyValue != null)
            {
              if (__IsYearlyValue is bool __IsYearlyTypedValue)
              {
                IsYearly = __IsYearlyTypedValue;
              }
              else
              {
                IsYearly = __converter.ChangeType<bool>(__IsYearlyValue);
              }
            }
            else if (this is IPropertyDefault __IsYearlyPropertyDefault && __IsYearlyPropertyDefault.HasDefaultValue("IsYearly"))
            {
              var __defaultValue = __IsYearlyPropertyDefault.GetDefaultValue("IsYearly");

              if (__defaultValue is bool __defaultTypedValue)
              {
                IsYearly = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                IsYearly = __converter.ChangeType<bool>(__defaultValue);
              }
            }
            else
            {
              IsYearly = false;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
