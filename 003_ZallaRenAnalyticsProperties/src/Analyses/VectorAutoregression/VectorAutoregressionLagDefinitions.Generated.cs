/*
 * Copies lag definition sets and their records onto other instances, and loads them from a
 * property store. Each ApplyTo first rejects a null target. It then copies a member only when the
 * filter is null or returns true for this instance and the member's name. Record lists go through
 * ManuscriptUtilities.ForEach, which receives the same factory and filter. Loading a set fills its
 * list through RecordSetLoader.LoadChannels. Loading a record reads each value with a fallback
 * default.
 */
using System;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression
{
    // The members that the manuscript source generator makes for a record set and its records
    // ([ManuscriptChannelsProperty] list, [ManuscriptProperty] values), written by hand in the
    // shape of the checked-in output (VectorAutoregressionSeriesDefinitions): no property here
    // takes its value from a variable, so none registers an ApplyVariables handler.
    public partial class VectorAutoregressionLagDefinitions : IGeneratedApplyProperties<VectorAutoregressionLagDefinitions>, IGeneratedLoadRecord
    {
        /// <summary>
        /// The untyped target is cast before ApplyTo runs, so an object of another type throws
        /// InvalidCastException here.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((VectorAutoregressionLagDefinitions)target, recordFactory, filter);
        }

        /// <summary>
        /// The filter is asked once about the Lags list as a whole, and is then passed on to
        /// ForEach together with the factory.
        /// </summary>
        public virtual void ApplyTo(VectorAutoregressionLagDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // If the filter returns false for "Lags", target.Lags is left untouched.
            if (filter == null || filter(this, "Lags"))
            {
                ManuscriptUtilities.ForEach(Lags, target.Lags, recordFactory, filter);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // The list is filled before the state notice below, so an IManuscriptPropertiesState
            // implementation sees the loaded Lags.
            RecordSetLoader.LoadChannels(Lags, __store, __converter, __factory);
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }

    public sealed partial class SimpleVecmLagDefinitions : IGeneratedApplyProperties<SimpleVecmLagDefinitions>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SimpleVecmLagDefinitions)target, recordFactory, filter);
        }

        /// <summary>
        /// The class is sealed, so this ApplyTo is not virtual; otherwise it copies Lags just as
        /// the class above does.
        /// </summary>
        public void ApplyTo(SimpleVecmLagDefinitions target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            if (filter == null || filter(this, "Lags"))
            {
                ManuscriptUtilities.ForEach(Lags, target.Lags, recordFactory, filter);
            }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // Unlike VectorAutoregressionLagDefinitions, this load sends no
            // DoneSettingPropertiesFromSet notice.
            RecordSetLoader.LoadChannels(Lags, __store, __converter, __factory);
        }
    }

    public sealed partial class VectorAutoregressionLagDefinition : IGeneratedApplyProperties<VectorAutoregressionLagDefinition>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((VectorAutoregressionLagDefinition)target, recordFactory, filter);
        }

        public void ApplyTo(VectorAutoregressionLagDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // Each of the four values is gated separately, so a filter that approves only "Index"
            // copies Index alone.
            if (filter == null || filter(this, "CrossChannelId")) { target.CrossChannelId = CrossChannelId; }
            if (filter == null || filter(this, "IsVariableLag")) { target.IsVariableLag = IsVariableLag; }
            if (filter == null || filter(this, "IsLagged")) { target.IsLagged = IsLagged; }
            if (filter == null || filter(this, "Index")) { target.Index = Index; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // A stored value wins, then an IPropertyDefault value, then the attribute default.
            CrossChannelId = RecordSetLoader.Load(this, __store, __converter, "CrossChannelId", (string)null);
            // A store without IsVariableLag, IsLagged or Index, and with no IPropertyDefault
            // value, leaves false, true and -1.
            IsVariableLag = RecordSetLoader.Load(this, __store, __converter, "IsVariableLag", false);
            IsLagged = RecordSetLoader.Load(this, __store, __converter, "IsLagged", true);
            Index = RecordSetLoader.Load(this, __store, __converter, "Index", -1);
        }
    }

    public sealed partial class SimpleVecmLagDefinition : IGeneratedApplyProperties<SimpleVecmLagDefinition>, IGeneratedLoadRecord
    {
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
        {
            ApplyTo((SimpleVecmLagDefinition)target, recordFactory, filter);
        }

        public void ApplyTo(SimpleVecmLagDefinition target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null) { throw new ArgumentNullException(nameof(target)); }

            // Only IsLagged and Index exist here, and each is copied under its own filter check.
            if (filter == null || filter(this, "IsLagged")) { target.IsLagged = IsLagged; }
            if (filter == null || filter(this, "Index")) { target.Index = Index; }
        }

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            // These are the same fallbacks as VectorAutoregressionLagDefinition: IsLagged true,
            // Index -1.
            IsLagged = RecordSetLoader.Load(this, __store, __converter, "IsLagged", true);
            Index = RecordSetLoader.Load(this, __store, __converter, "Index", -1);
        }
    }
}
