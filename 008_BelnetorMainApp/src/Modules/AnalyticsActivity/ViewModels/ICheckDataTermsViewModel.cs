/*
 * Contract for a data-terms check view model: window, settings repository, configuration name, and
 * initialization from a DataTermsCollection.
 */
using System.Windows;
using ZallaRen.Settings2;
using JetBrains.Annotations;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public interface ICheckDataTermsViewModel
{
    Window Window { get; }
    ISettingsRepository SettingsRepository { get; }
    string ConfigurationName { get; }
    void Initialize(DataTermsCollection dataTerms);
}
