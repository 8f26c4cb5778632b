/*
 * MainAppHelpUriProvider fills the server's help URL template. Its three placeholders take the
 * help subfolder, the full client version and the topic name. ContentsUri uses the same template
 * with the content topic.
 */
using System;
using System.Threading.Tasks;
using Belnetor.MainApp;
using ZallaRen;
using ZallaRen.WpfClient.Infrastructure;
using Xunit;

namespace Belnetor.Tests.MainApp
{
    public class MainAppHelpTests
    {
        /// <summary>
        /// Only HelpSubfolder and ClientApplicationVersion reach the URI; the other members just
        /// satisfy the interface.
        /// </summary>
        private sealed class Version1234 : IApplicationInformation
        {
            public string ClientApplicationName => "MainApp";
            public string ClientApplicationId => "mapp";
            public Version ClientApplicationVersion => new(1, 2, 3, 4);
            public bool IsDevelopmentBuild => false;
            public bool IsAutoUpdated => false;
            public bool? Is64BitPackage => true;
            public string HelpSubfolder => "mainapp";
            public bool UnpackTranslationsToMetaAttributeCollection => true;
        }

        /// <summary>
        /// Only HelpBaseUrl is read, and Load completes at once.
        /// </summary>
        private sealed class HelpServer : IServerUrlConfiguration
        {
            public Task Load() => Task.CompletedTask;
            public string HomepageUrl => "";
            public string HelpBaseUrl => "https://help.example/{0}/{1}/{2}.htm";
            public string SupportUrl => "";
            public string PolicyUrl => "";
            public string TrialAgreementUrl => "";
        }

        [Fact]
        public void HelpTopicsOpenUnderTheMainAppFolderAndVersion()
        {
            var provider = new MainAppHelpUriProvider(new Version1234(), new HelpServer());

            Assert.Equal("https://help.example/mainapp/1.2.3.4/arimaanalysis.htm", provider.ConstructUri("arimaanalysis").AbsoluteUri);
            Assert.Equal("https://help.example/mainapp/1.2.3.4/content.htm", provider.ContentsUri.AbsoluteUri);
        }
    }
}
