using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// List properties that are defined in both:
    /// <list type="bullet">
    /// <item>Channel properties when the channel is a list</item>
    /// <item>ListProperties spot analysis </item>
    /// </list>
    /// <para>Common names for the same attribute are in <see cref="WellKnownListProperties"/> with the <see cref="MetaAttribute.Mapping"/> attribute.</para>
    /// </summary>
    public interface IListProperties
    {
        /// <summary>
        /// Name is the short form; FullName qualifies it.
        /// </summary>
        string Name { get; }

        string Description { get; }

        string DefaultDescription { get; set; }

        TitleWithMetadata DefaultDescriptionAttributes { get; set; }

        /// <summary>
        /// Full qualified name of the list.
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Attribute that tells the list items apart.
        /// </summary>
        string AttributeKey { get; }

        string Family { get; set; }

        MetaAttributeCollection Meta { get; set; }

        /// <summary>
        /// Items currently in the list, one for each resolved key.
        /// </summary>
        IEnumerable<IListChannelProperties> ListItems { get; }

        string ListType { get; }
    }
}
