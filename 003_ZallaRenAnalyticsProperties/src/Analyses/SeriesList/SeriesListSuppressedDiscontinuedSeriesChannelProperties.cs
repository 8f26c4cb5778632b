/*
 * Holds one channel entry with a single Name string and moves it two ways: ApplyTo copies Name
 * onto another instance when an optional filter allows it, and LoadRecordFromStoreGenerated fills
 * Name from a property store, falling back to a declared default or null. The static constructor
 * registers an empty variable handler, so document variables change nothing on this type.
 */
using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Entities;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
	public class SeriesListSuppressedDiscontinuedSeriesChannelProperties : ChannelIdPropertiesBase, IGeneratedApplyProperties<SeriesListSuppressedDiscontinuedSeriesChannelProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
	{
		/// <summary>The suppressed discontinued series name.</summary>
        [ManuscriptProperty("The suppressed discontinued series name.")]
        public string Name
        {
            get;
            set;
        }

        #region ApplyTo
        /// <summary>
        /// The cast throws InvalidCastException for a target of another type, while a null target
        /// gets through the cast and is rejected by ApplyTo.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
            => ApplyTo((SeriesListSuppressedDiscontinuedSeriesChannelProperties)target, recordFactory, filter);

        public virtual void ApplyTo(SeriesListSuppressedDiscontinuedSeriesChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			// A null filter copies Name unconditionally; otherwise the filter is asked with this
			// source instance and the property name "Name".
			if (filter == null || filter(this, "Name"))
				target.Name = Name;
		}
        #endregion

        #region LoadFromRecord

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
		}
        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        { LoadRecordFromStoreGenerated(__store, __converter, __factory); }
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
        {
            var field0 = __store.GetPropertyObject("Name");
            if (field0 != null)
            {
                // A stored string is used as-is; any other non-null value is passed through the
                // converter.
                if (field0 is string field0a)
                    Name = field0a;
                else
                    Name = __converter.ChangeType<string>(field0);
            }
            else if (this is IPropertyDefault field0d && field0d.HasDefaultValue("Name"))
            {
                // This branch runs only when the store has no value and this instance implements
                // IPropertyDefault and reports a default for Name; a null default clears Name.
                var field0default = field0d.GetDefaultValue("Name");
                if (field0default is string field0defaulta)
                    Name = field0defaulta;
                else if (field0default != null)
                    Name = __converter.ChangeType<string>(field0default);
                else
                    Name = null;
            }
            else
            {
                Name = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion

		static SeriesListSuppressedDiscontinuedSeriesChannelProperties()
			=> ManuscriptUtilities.RegisterApplyVariables<SeriesListSuppressedDiscontinuedSeriesChannelProperties>(ApplyVariablesGenerated);
    }
}
