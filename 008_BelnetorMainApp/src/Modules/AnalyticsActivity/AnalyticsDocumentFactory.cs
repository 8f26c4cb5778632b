/*
 * Adds the types an analytics document needs to its own Unity container, on top of the base
 * manuscript document registrations: a delay-loaded view, a named view model, a link document,
 * tree operations and persisted document settings.
 */
using ZallaRen.Analytics;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Utilities;
using Belnetor.MainApp.Controls;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.Views;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Belnetor.MainApp.Modules.AnalyticsActivity {
  public class AnalyticsDocumentFactory : ManuscriptDocumentFactory<AnalyticsDocument> {
    public AnalyticsDocumentFactory(IUnityContainer container) : base(container) { }

    protected override void DoRegistration(IUnityContainer documentContainer) {
      // The base registrations run first, so any registration below for the same type and name
      // replaces them.
      base.DoRegistration(documentContainer);
      // The view is wrapped in DelayLoadView around AnalyticsDocumentView.
      documentContainer.RegisterType<ZallaRen.WpfClient.IView<AnalyticsDocumentViewModel>, DelayLoadView<AnalyticsDocumentViewModel, AnalyticsDocumentView>>();
      // Registered under the name "AnalyticsDocument", so it is resolved by that name rather than
      // as the default IDocumentViewModel.
      documentContainer.RegisterType<IDocumentViewModel, AnalyticsDocumentViewModel>("AnalyticsDocument");
      // Supplies true for a bool constructor argument, and the container fills in the other
      // arguments.
      documentContainer.RegisterType<AnalyticsLinkDocument>(new PartialInjectionConstructor(new InjectionParameter<bool>(true)));
      documentContainer.RegisterType<AnalysisTreeOperations>(new PartialInjectionConstructor(nameof(AnalyticsActivity)));

      // The container-controlled lifetime gives one settings object per document container. Its
      // registry key is built from "MainApp" and "AnalyticsActivity\Document".
      documentContainer.RegisterRegistrySettings<IAnalyticsDocumentState, AnalyticsDocumentSettings>(new ContainerControlledLifetimeManager(), true, RegistryHelper.FormatApplicationStateRegistryKey("MainApp", $@"{nameof(AnalyticsActivity)}\Document"));
    }
  }
}
