using System.Threading.Tasks;
using ZallaRen.Communication.Download;

namespace ZallaRen.WpfClient.Account {
    /// <summary>
    /// The signed-in account's web publishing limits, as the server gives them for the account
    /// (UserAccountConfiguration). Until Load has completed nothing is enabled and the limits are 0.
    /// </summary>
    public sealed class UserAccountConfiguration : IUserAccountConfiguration {
        private sealed record Answer(int WebPublishMaxCountDynamic, int WebPublishMaxCountStatic, bool IsWebPublishEnabled);

        private readonly IWebConnector m_webConnector;

        public UserAccountConfiguration(IWebConnector webConnector) {
            m_webConnector = webConnector;
        }

        public int WebPublishMaxCountDynamic { get; private set; }

        public int WebPublishMaxCountStatic { get; private set; }

        public bool IsWebPublishEnabled { get; private set; }

        public bool IsLoaded { get; private set; }

        public async Task Load() {
            var answer = await m_webConnector.DownloadJsonAsync<Answer>("UserAccountConfiguration").ConfigureAwait(false);
            WebPublishMaxCountDynamic = answer?.WebPublishMaxCountDynamic ?? 0;
            WebPublishMaxCountStatic = answer?.WebPublishMaxCountStatic ?? 0;
            IsWebPublishEnabled = answer?.IsWebPublishEnabled ?? false;
            IsLoaded = true;
        }
    }
}
