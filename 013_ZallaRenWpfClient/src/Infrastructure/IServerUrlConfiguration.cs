/*
 * Gives read-only URLs for the homepage, help, support, policy and trial agreement pages, plus a
 * Load that returns a Task; unlike the help item interfaces, it raises no change notifications.
 */
using System.Threading.Tasks;

using Prism.Commands;

using ZallaRen.Settings2;
using Prism.Mvvm;


namespace ZallaRen.WpfClient.Infrastructure
{
    public interface IServerUrlConfiguration 
    {
        Task Load();

        string HomepageUrl {  get; }
        string HelpBaseUrl { get; }

        string SupportUrl { get; }

        string PolicyUrl { get; }

        string TrialAgreementUrl { get; }
    }
}
