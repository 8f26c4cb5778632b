/*
 * Holds one custom weight entry, a numeric weight plus an optional channel id string, and moves
 * those values between instances and a property store. ApplyTo copies Weight and then
 * WeightChannelId onto another instance, and each copy can be skipped by an optional filter.
 * LoadRecordFromStore reads both values back from a ManuscriptPropertiesBase store. A stored
 * object that already has the property's type is assigned directly, and any other non-null object
 * goes through the converter. The static constructor registers a variable hook that does nothing
 * for this type.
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
    public sealed class CustomChannelWeight : ChannelIdPropertiesBase, IGeneratedApplyProperties<CustomChannelWeight>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        /// <summary>
        /// Backing field for Weight; every write in this class goes through the Weight setter and
        /// so through UpdateProperty.
        /// </summary>
        private double m_weight;
        private string m_weightChannelId;

        /// <summary>
        /// Each new instance starts with an id from Manuscript.CreateChannelId. When
        /// CustomWeightDefinition creates an entry during a load, it overwrites this id with the
        /// store channel's id.
        /// </summary>
        public CustomChannelWeight()
        {
            ChannelId = Manuscript.CreateChannelId();
        }

        [ManuscriptProperty("The custom weight value")]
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

        [ManuscriptProperty("The weight channel id", Default = null)]
        public string WeightChannelId
        {
          get
          {
            return m_weightChannelId;
          }

          set
          {
            UpdateProperty(ref m_weightChannelId, value);
          }
        }

        /// <summary>
        /// Runs once for the type and hands ApplyVariablesGenerated to ManuscriptUtilities. Because
        /// that method is empty, neither property is ever taken from document variables.
        /// </summary>
        static CustomChannelWeight()
        {
          ManuscriptUtilities.RegisterApplyVariables<CustomChannelWeight>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Untyped entry point. A non-null target of another type throws InvalidCastException here,
        /// while a null target casts cleanly and then hits the ArgumentNullException in ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((CustomChannelWeight)target, recordFactory, filter);
        }
        
        /// <summary>
        /// Copies the properties one at a time, and a filter returning false for a name skips only
        /// that property. For example, a filter accepting only "Weight" leaves
        /// target.WeightChannelId as it was. recordFactory is not used by this type.
        /// </summary>
        public void ApplyTo(CustomChannelWeight target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            
            if (filter == null || filter(this, nameof(Weight)))
            {
                target.Weight = Weight;
            }

            if (filter == null || filter(this, nameof(WeightChannelId)))
            {
                target.WeightChannelId = WeightChannelId;
            }
        }

        /// <summary>
        /// Deliberately empty, so no property of this type is substituted from document variables.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        /// <summary>
        /// Resolves Weight first and WeightChannelId second, and each is resolved independently of
        /// the other.
        /// </summary>
        private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var __WeightValue = __store.GetPropertyObject("Weight");

            if (__WeightValue != null)
            {
              if (__WeightValue is double __WeightTypedValue)
              {
                Weight = __WeightTypedValue;
              }
              else
              {
                // A non-double value such as a boxed int is handed to the converter, because
                // unboxing an int directly as double would throw; any exception from ChangeType
                // propagates to the caller.
                Weight = __converter.ChangeType<double>(__WeightValue);
              }
            }
            else
            {
              // When no Weight is stored, the value comes from CreateType(typeof(double)) and is
              // unboxed. The cast throws if the converter returns null or a non-double.
              var __defaultValue = __converter.CreateType(typeof(double));
              Weight = (double)__defaultValue;
            }
              
            var __WeightChannelIdValue = __store.GetPropertyObject("WeightChannelId");

            if (__WeightChannelIdValue != null)
            {
              if (__WeightChannelIdValue is string __WeightChannelIdTypedValue)
              {
                WeightChannelId = __WeightChannelIdTypedValue;
              }
              else
              {
                WeightChannelId = __converter.ChangeType<string>(__WeightChannelIdValue);
              }
            }
            else
            {
              // With no stored WeightChannelId the property is cleared, so a value from an earlier
              // load does not survive a reload.
              WeightChannelId = null;
            }
        }
    }
}
