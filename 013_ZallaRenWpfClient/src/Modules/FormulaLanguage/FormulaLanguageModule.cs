using Prism.Ioc;
using Prism.Modularity;
using Unity;

namespace ZallaRen.WpfClient.Modules.FormulaLanguage;

/// <summary>
/// The module that the module catalogs name as FormulaLanguageModule: registers the formula
/// language of the code editor (one for each editor that resolves it).
/// </summary>
public sealed class FormulaLanguageModule : IModule
{
    private readonly IUnityContainer m_container;

    public FormulaLanguageModule(IUnityContainer container)
    {
        m_container = container;
    }

    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        m_container.RegisterType<IFormulaCodeEditorLanguage, FormulaCodeEditorLanguage>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
    }
}
