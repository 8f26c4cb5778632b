using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace Belnetor.ComApi
{
    /// <summary>
    /// Interface for the Quanovel database.
    /// </summary>
    [Guid("2678AAEB-7F40-4B59-A05A-2D24D41F61B5"), ComVisible(true), Description("Interface for the Quanovel database."), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDatabase
    {
        /// <summary>
        /// Download one series.
        /// </summary>
        [DispId(0), Description("Download one series.")]
        ISeries FetchOneSeries(string seriesName);

        /// <summary>
        /// Download one revision.
        /// </summary>
        [DispId(14), Description("Download one revision.")]
        ISeriesWithRevisions FetchOneSeriesWithRevisions(string seriesName);

        /// <summary>
        /// Download many series. This is more efficient than downloading them one by one.
        /// </summary>
        [DispId(1), Description("Download many series. This is more efficient than downloading them one by one.")]
        [return: MarshalAs(UnmanagedType.SafeArray)]
        ISeries[] FetchSeries([MarshalAs(UnmanagedType.Struct)] object seriesNames);

        /// <summary>
        /// Download many revisions. This is more efficient than downloading them one by one.
        /// </summary>
        [DispId(15), Description("Download many revisions. This is more efficient than downloading them one by one.")]
        [return: MarshalAs(UnmanagedType.SafeArray)]
        ISeriesWithRevisions[] FetchSeriesWithRevisions([MarshalAs(UnmanagedType.Struct)] object seriesNames);

        /// <summary>
        /// Download one entity.
        /// </summary>
        [DispId(2), Description("Download one entity.")]
        IEntity FetchOneEntity(string entityName);

        /// <summary>
        /// Download many entities. This is more efficient than downloading them one by one.
        /// </summary>
        [DispId(3), Description("Download many entities. This is more efficient than downloading them one by one.")]
        [return: MarshalAs(UnmanagedType.SafeArray)]
        IEntity[] FetchEntities([MarshalAs(UnmanagedType.Struct)] object entityNames);

        /// <summary>
        /// Create a new unified series request object. Configure and add series to the request and then pass as argument to FetchSeries.
        /// </summary>
        [DispId(4), Description("Create a new unified series request object. Configure and add series to the request and then pass as argument to FetchSeries.")]
        ISeriesRequest CreateUnifiedSeriesRequest();

        /// <summary>
        /// Create a series object that can later be uploaded to the server. Metadata, which is optional, will become readonly.
        /// </summary>
        [DispId(5), Description("Create a series object that can later be uploaded to the server. Metadata, which is optional, will become readonly.")]
        ISeries CreateSeriesObject(
            string name,
            string description,
            string region,
            string category,
            SeriesFrequency frequency,
            SeriesWeekdays dayMask,
            object startDateOrDates,
            object values,
            [Optional] IMetadata metadata);

        /// <summary>
        /// Create a series object that can later be uploaded to the server. Metadata, which is optional, will become readonly.
        /// </summary>
        [DispId(11), Description("Create a series object that can later be uploaded to the server. Metadata, which is optional, will become readonly.")]
        ISeries CreateSeriesObjectWithForecastFlags(
            string name,
            string description,
            string region,
            string category,
            SeriesFrequency frequency,
            SeriesWeekdays dayMask,
            object startDateOrDates,
            object values,
            object forecastFlags,
            [Optional] IMetadata metadata);

        /// <summary>
        /// Upload one or more series created by CreateSeriesObject. It is more efficient to upload more series at once.
        /// </summary>
        [DispId(6), Description("Upload one or more series created by CreateSeriesObject. It is more efficient to upload more series at once.")]
        void UploadOneOrMoreSeries(object series);

        /// <summary>
        /// Delete one or more series. It is more efficient to delete more series at once.
        /// </summary>
        [DispId(7), Description("Delete one or more series by specifying . It is more efficient to delete more series at once.")]
        void DeleteOneOrMoreSeries(object nameOrNames);

        /// <summary>
        /// Create an empty set of metadata. The content can be changed until it is used in a series.
        /// </summary>
        [DispId(8), Description("Create an empty set of metadata. The content can be changed until it is used in a series.")]
        IMetadata CreateEmptyMetadata();

        /// <summary>
        /// Create a set of metadata derived from another set. The content can be changed until it is used in a series.
        /// </summary>
        [DispId(9), Description("Create a set of metadata derived from another set. The content can be changed until it is used in a series.")]
        IMetadata CreateDerivedMetadata(IMetadata metadata);

        /// <summary>
        /// Get information about a type of metadata.
        /// </summary>
        [DispId(10), Description("Get information about a type of metadata.")]
        IMetadataInformation GetMetadataInformation(string name);

        /// <summary>
        /// Create a search query object that can be modified and then used to search for entities.
        /// </summary>
        [DispId(12), Description("Create a search query object that can be modified and then used to search for entities.")]
        ISearchQuery CreateSearchQuery();

        /// <summary>
        /// Search for entities with the provided search query.
        /// </summary>
        [DispId(13), Description("Search for entities with the provided search query.")]
        ISearchResult Search(object searchQuery);
    }
}
