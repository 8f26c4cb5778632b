/*
 * Carries the lag settings of a list channel: a length and its unit. Each of these can instead be
 * taken from a document variable named in LengthSource or UnitSource. ApplyVariablesGenerated
 * first substitutes the ListChannelBase variables. Then, for each source that starts with
 * "Variable\", it writes that variable's value into the store under "Length" or "Unit", or clears
 * the source in the store when the variable does not exist. LoadRecordFromStoreGenerated reads the
 * base properties, then Length, Unit and both sources from the store. ApplyTo copies all four
 * properties after the base ones.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties.Analyses.Lag;
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using ZallaRen.Common.Extensions;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.Lag
{
    [ManuscriptGenerator]
    [CLSCompliant(false)]
    public class LagChannelProperties : ListChannelBase
    {
        /// <summary>
        /// Backing field for Length; 0 unless set or loaded, matching the attribute default and the
        /// load fallback.
        /// </summary>
        private int m_length;
        /// <summary>
        /// Backing field for Unit. It starts as default(StandardLengthUnit), while loading falls
        /// back to Observation when nothing is stored or defaulted.
        /// </summary>
        private StandardLengthUnit m_unit;
        [ManuscriptProperty("Lag length", Default = 0)]
        public int Length
        {
          get
          {
            return m_length;
          }

          set
          {
            UpdateProperty(ref m_length, value);
          }
        }

        [ManuscriptProperty("Lag length unit", Default = StandardLengthUnit.Observation)]
        public StandardLengthUnit Unit
        {
          get
          {
            return m_unit;
          }

          set
          {
            UpdateProperty(ref m_unit, value);
          }
        }

        /// <summary>
        /// Registers ApplyVariablesGenerated once for the type, so variable substitution runs the
        /// source lookups below.
        /// </summary>
        static LagChannelProperties()
        {
          ManuscriptUtilities.RegisterApplyVariables<LagChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// The base properties are copied first. If the target is a ListChannelBase of another
        /// type, only those are copied.
        /// </summary>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            base.ApplyTo(target, recordFactory, filter);
            var _target = target as LagChannelProperties;
            
            if (_target == null)
            {
                return;
            }
            
            if (filter == null || filter(this, nameof(Length)))
            {
                _target.Length = Length;
            }

            if (filter == null || filter(this, nameof(Unit)))
            {
                _target.Unit = Unit;
            }

            // The source names are copied as well, so the target substitutes from the same
            // variables when its own variables are applied.
            if (filter == null || filter(this, nameof(LengthSource)))
            {
                _target.LengthSource = LengthSource;
            }

            if (filter == null || filter(this, nameof(UnitSource)))
            {
                _target.UnitSource = UnitSource;
            }
        }

        /// <summary>
        /// Works only on the store, not on this instance. A substituted value reaches Length or
        /// Unit only when the store is loaded afterwards.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
            var __LengthSource = __store.GetProperty<string>("LengthSource");

            // Only sources starting with "Variable\" under ordinal comparison are handled; a null
            // or differently prefixed source leaves the store untouched.
            if (__LengthSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
              DocumentVariable __variable;

              // The whole source string is the dictionary key. If it is missing, only LengthSource
              // is cleared in the store and the stored Length keeps its previous value.
              if (!__variables.TryGetValue(__LengthSource, out __variable))
              {
                // don't turn off, since we might be storing this into a library.
                __store.StoreProperty("LengthSource", null);
              }
              else
              {
                // ValueFromField is asked for an int. A null result leaves the stored Length
                // unchanged.
                var __value = __variable.ValueFromField(typeof(int), null);

                if (__value != null)
                {
                  if (!(__value is int))
                  {
                    // A non-int result, such as a boxed long, is converted to int before storing,
                    // so a later load finds an int under "Length".
                    __value = __converter.ChangeType(typeof(int), __value);
                  }

                  __store.StoreProperty("Length", __value);
                }
              }
            }
              
            // Same handling as LengthSource, but for the variable that drives the Unit property.
            var __UnitSource = __store.GetProperty<string>("UnitSource");

            if (__UnitSource?.StartsWith("Variable\\", StringComparison.Ordinal) == true)
            {
              DocumentVariable __variable;

              if (!__variables.TryGetValue(__UnitSource, out __variable))
              {
                // don't turn off, since we might be storing this into a library.
                __store.StoreProperty("UnitSource", null);
              }
              else
              {
                // ValueFromField is asked for a StandardLengthUnit. A null result leaves the
                // stored Unit as it is.
                var __value = __variable.ValueFromField(typeof(StandardLengthUnit), null);

                if (__value != null)
                {
                  if (!(__value is StandardLengthUnit))
                  {
                    // Any value that is not already a StandardLengthUnit is converted first, so
                    // the later load can assign it directly.
                    __value = __converter.ChangeType(typeof(StandardLengthUnit), __value);
                  }

                  __store.StoreProperty("Unit", __value);
                }
              }
            }
        }

        /// <summary>
        /// Loads the base properties, then Length, Unit, LengthSource and UnitSource, each from the
        /// stored value, then a default, then a fixed fallback.
        /// </summary>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // A stored int is assigned directly, and any other non-null value goes through
            // ChangeType<int>.
            var __LengthValue = __store.GetPropertyObject("Length");

            if (__LengthValue != null)
            {
              if (__LengthValue is int __LengthTypedValue)
              {
                Length = __LengthTypedValue;
              }
              else
              {
                Length = __converter.ChangeType<int>(__LengthValue);
              }
            }
            else if (this is IPropertyDefault __LengthPropertyDefault && __LengthPropertyDefault.HasDefaultValue("Length"))
            {
              // Reached only when nothing is stored and the instance supplies a default. A null
              // default leaves Length unchanged.
              var __defaultValue = __LengthPropertyDefault.GetDefaultValue("Length");

              if (__defaultValue is int __defaultTypedValue)
              {
                Length = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                Length = __converter.ChangeType<int>(__defaultValue);
              }
            }
            else
            {
              // With no stored value and no default, the lag length resets to 0.
              Length = 0;
            }
              
            // A stored StandardLengthUnit is assigned directly, and other values are converted
            // first.
            var __UnitValue = __store.GetPropertyObject("Unit");

            if (__UnitValue != null)
            {
              if (__UnitValue is StandardLengthUnit __UnitTypedValue)
              {
                Unit = __UnitTypedValue;
              }
              else
              {
                Unit = __converter.ChangeType<StandardLengthUnit>(__UnitValue);
              }
            }
            else if (this is IPropertyDefault __UnitPropertyDefault && __UnitPropertyDefault.HasDefaultValue("Unit"))
            {
              var __defaultValue = __UnitPropertyDefault.GetDefaultValue("Unit");

              if (__defaultValue is StandardLengthUnit __defaultTypedValue)
              {
                Unit = __defaultTypedValue;
              }
              else if (__defaultValue != null)
              {
                Unit = __converter.ChangeType<StandardLengthUnit>(__defaultValue);
              }
            }
            else
            {
              // Fallback unit Observation, matching the attribute default rather than the enum's
              // zero value.
              Unit = StandardLengthUnit.Observation;
            }
              
            // The sources have no default step: a missing value clears the source, so the property
            // is no longer driven by a variable.
            var __LengthSourceValue = __store.GetPropertyObject("LengthSource");

            if (__LengthSourceValue != null)
            {
              if (__LengthSourceValue is string __LengthSourceTypedValue)
              {
                LengthSource = __LengthSourceTypedValue;
              }
              else
              {
                LengthSource = __converter.ChangeType<string>(__LengthSourceValue);
              }
            }
            else
            {
              LengthSource = null;
            }
              
            var __UnitSourceValue = __store.GetPropertyObject("UnitSource");

            if (__UnitSourceValue != null)
            {
              if (__UnitSourceValue is string __UnitSourceTypedValue)
              {
                UnitSource = __UnitSourceTypedValue;
              }
              else
              {
                UnitSource = __converter.ChangeType<string>(__UnitSourceValue);
              }
            }
            else
            {
              UnitSource = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }

        /// <summary>
        /// Holds the name of the variable whose value replaces Length when variables are applied;
        /// null means Length is used as stored.
        /// </summary>
        private string m_lengthSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Length" })]
        public string LengthSource
        {
          get
          {
            return m_lengthSource;
          }

          set
          {
            // Sources are written with SetProperty, while the value properties use UpdateProperty.
            SetProperty(ref m_lengthSource, value);
          }
        }

        /// <summary>
        /// Holds the name of the variable whose value replaces Unit when variables are applied.
        /// </summary>
        private string m_unitSource;
        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new[] { "Unit" })]
        public string UnitSource
        {
          get
          {
            return m_unitSource;
          }

          set
          {
            SetProperty(ref m_unitSource, value);
          }
        }
        
    }
}
