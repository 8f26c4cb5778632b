using Prism.Ioc;
using Prism.Modularity;

namespace ZallaRen.WpfClient.Modules.FormulaLanguage;

/// <summary>
/// The module that the module catalogs name as FormulaLanguageModule.
/// </summary>
public sealed class FormulaLanguageModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
