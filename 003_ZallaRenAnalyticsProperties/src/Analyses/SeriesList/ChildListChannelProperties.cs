using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Analysis channel properties used by the Series list analysis when generating nested lists
    /// </summary>
    /// <remarks> Described for <see cref="ChildListProperties"/></remarks>
    public class ChildListChannelProperties : ListChannelPropertiesBase, IListChannelProperties
    {
        [PresentationProperty]
        public string ActualKeyDescription
        {
            // A null local value falls back to the parent's description. Setting null therefore
            // restores the inheritance, and with no parent the result is null.
            get => m_actualKeyDescription ?? Parent?.ActualKeyDescription;
            set => this.UpdateProperty(ref m_actualKeyDescription, value, "ActualKeyDescription");
        }
        private string m_actualKeyDescription;

        [PresentationProperty]
        public TitleWithMetadata ActualKeyDescriptionAsTitleWithMetadata
        {
            get
            {
                // No title object is created when neither this channel nor its parent has a
                // description.
                if (this.ActualKeyDescription == null) return null;
                return new TitleWithMetadata(this.ActualKeyDescription);
            }
        }

        /// <summary>
        /// <para>Keeps a read-only reference to the parent instance</para>
        /// </summary>
        public ListChannelProperties Parent
        {
            get => m_parent;
            set => this.UpdateProperty(ref m_parent, value, "Parent");
        }
        private ListChannelProperties m_parent;

        /// <summary>
        /// This property is shadowed from the parent
        /// </summary>
        public ListKeyValue KeyValue => Parent?.KeyValue;

        /// <summary>
        /// This property is shadowed from the parent, and the setter throws an exception if accessed
        /// </summary>
        public override string KeyError
        {
            // With no Parent, this returns null. Assigning it throws NotSupportedException, so
            // anything that copies KeyError into a child channel must skip it.
            get => Parent?.KeyError;
            set => throw new NotSupportedException();
        }

        static ChildListChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<ChildListChannelProperties>(ApplyVariablesGenerated);
        }

        /// <summary>
        /// Applies these properties to the <paramref name="target"/> instance. Refer to <see cref="ListChannelPropertiesBase.ApplyTo(ListChannelPropertiesBase,IRecordFactory,Func{object,string,bool})"/> in this class.
        /// </summary>
        public override void ApplyTo(ListChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Base properties are applied first. ActualKeyDescription is added only for child
            // targets, and it copies the resolved value, which may come from this channel's
            // parent.
            base.ApplyTo(target, recordFactory, filter);

            if (!(target is ChildListChannelProperties target_c))
            {
                return;
            }

            if (filter == null || filter(this, "ActualKeyDescription"))
            {
                target_c.ActualKeyDescription = this.ActualKeyDescription;
            }
        }

        /// <summary>
        /// Applies any variables to this instance. The method will only be called when this instance has at least one string-typed
        /// properties with a possible non-null value.
        /// </summary>
        /// <param name="__store">The property store</param>
        /// <param name="__variables">The available source variables</param>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            // Variables are applied using the base channel type's handler. There is nothing
            // child-specific to substitute.
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelPropertiesBase), __store, __variables, __converter);
        }
    }
}
