using System.Collections.Generic;
using ZallaRen.Communication.Entity;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide list properties abstraction.
	/// </summary>
	public interface IListProperties
    {

        /// <summary>
        /// Gets or sets the name of the list channel.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the name of the list channel.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets or sets the default name of the list channel.
        /// </summary>
        string DefaultDescription { get; set; }

        /// <summary>
        /// Full Name
        /// </summary>
        string FullName { get; }

        /// <summary>
        /// Attribute Key
        /// </summary>
        string AttributeKey { get; }

        /// <summary>
        /// Gets or sets the family of the list channel.
        /// </summary>
        string Family { get; set; }

        /// <summary>
        /// Gets or sets the meta associated with the series list.
        /// </summary>
        MetaAttributeCollection Meta { get; set; }

        /// <summary>
        /// Gets a list of list entry channel properties.
        /// </summary>
        IEnumerable<IListChannelProperties> ListItems { get; }

        /// <summary>
        ///  Type of the list
        /// </summary>
        string ListType { get; }
    }
}
