/*
 * Supplies the scalar sort specification by downloading and deserializing a fixed XML
 * configuration file through the file loader, reusing a cached copy unless it has expired; the
 * download result is unwrapped with an error message naming the file.
 */
using System.Threading.Tasks;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Analyses.Scalar;

public class ScalarSortSpecificationSource: IScalarSortSpecificationSource
{
    public ScalarSortSpecificationSource(IFileLoader fileLoader)
    {
        m_fileLoader = fileLoader;
    }

    public async Task<ScalarSortSpecification> GetSpecification()
    {
        var result = await m_fileLoader.DownloadXmlFileAndDeserializeAsync<ScalarSortSpecification>(FileId, CachePreference.DownloadIfExpired, null, "config.general", System.Threading.CancellationToken.None).ConfigureAwait(false);
        return result.Result("Unable to download file " + FileId);
    }

    private const string FileId = @"/client/config/ScalarSortDescription.xml";

    private readonly IFileLoader m_fileLoader;
}
