/*
 * Binder window settings that allow saving presentations, adding presentation parts, and editing
 * page layout and page or chart texts.
 */
using ZallaRen.WpfClient.Modules.Binder;

namespace Belnetor.MainApp.Activities;

public sealed class MainAppBinderWindowConfiguration : IBinderWindowConfiguration
{
	bool IBinderWindowConfiguration.CanBeUsedToSavePresentations => true;

	bool IBinderWindowConfiguration.CanAddPresentationParts => true;

	bool IBinderWindowConfiguration.CanEditPageLayout => true;

	bool IBinderWindowConfiguration.CanEditPageOrChartTexts => true;
}
