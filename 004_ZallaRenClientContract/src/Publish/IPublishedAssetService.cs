/*
 * An asynchronous contract for published assets addressed by Mri paths: creating, duplicating,
 * reading, saving, moving, publishing and deleting them, fetching charts and chart resources, and
 * managing consent and access settings. Many of the mutating and chart-fetching methods carry
 * InvocationType(InvokeAsync), which tags them with a mode from InvokeUsingType; the others carry
 * no tag. GetAsset and GetChartResource return Result values paired with ResourceError instead of
 * a bare payload.
 */
namespace ZallaRen.ClientContract.Publish;

using System;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common;

public interface IPublishedAssetService
{
    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<Mri> CreateNewAsset(Mri? path = null);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<Mri> CreateImageChartResource(string title, string description, string format, PublishProfile profile, string[] tags, byte[] imageData, byte[] thumbnail);
    Task<bool> HasWriteAccess(Mri path);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<Mri> Duplicate(Mri path);

    Task<Result<PublishedAssetInfo, ResourceError>> GetAsset(Mri path);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<ChartData> GetChart(Mri path, string chartId, DocumentVariable[] variables, ChartState state, bool loadLiveData, bool skipCache = false);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<ChartData> GetChartWithResource(Mri path, string chartId, DocumentVariable[] variables, ChartState state, bool loadLiveData, bool skipCache = false);

    Task<PublishedAssetPageData> GetAssetPage(Mri path, string pageId, string? chartId = null);
    Task<Result<ChartResource, ResourceError>> GetChartResource(Mri path);
    Task<ChartData> GetChartResourceChart(Mri path, string chartId);
    Task<byte[]> GetChartResourceThumbnail(Mri path, string chartId);
    Task<Mri> GetDocumentLink(Mri path, string chartId, string chartTitle);
    Task<AccessList[]> GetAccessList();

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task AddChartAndSave(PublishedAssetInfo info, Mri path, string chartId);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task Save(PublishedAssetInfo info);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task Move(PublishedAssetInfo info, Mri newPath);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task SaveChartResource(Mri path, ChartResource chart);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task Publish(PublishedAssetInfo info);
    Task ConsentToAccessThisPublicAsset(Mri path);
    Task ConsentToAccessAllPublicAssets();
    Task ConsentToAccessInvitedAsset(Mri path);
    Task ResetConsentToAccessPublicAsset();

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task Delete(Mri path);
    Task<InviteInfo[]> GetInviteEmails(Mri path);

    [@InvocationType(InvokeUsingType.InvokeAsync)]
    Task<Result<bool, SaveAccessSettingsError>> SaveAccessSettings(Mri path, bool isPublic, bool isInternal, Guid[] accessLists, string[] inviteEmails);
}
