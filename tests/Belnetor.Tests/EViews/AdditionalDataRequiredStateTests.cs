/*
 * Checks that the upload dialog's state, registered as settings in the user's registry key, keeps
 * the last chosen location. Two containers share one in-memory registry, so a value saved through
 * the first is read by the second.
 */
using Belnetor.EViews.Modules.SeriesUploader;
using Unity;
using Unity.Lifetime;
using Xunit;
using ZallaRen.Common.Logging;
using ZallaRen.Settings2;
using ZallaRen.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.EViews
{
    /// <summary>
    /// The upload dialog's state, registered as SeriesUploaderModule registers it: the location last
    /// chosen is kept in the user's registry key for the next upload.
    /// </summary>
    public class AdditionalDataRequiredStateTests
    {
        [Fact]
        public void The_last_selected_location_is_saved_for_the_next_upload()
        {
            // The registry outlives both containers and is the only place the value can travel
            // through.
            var registry = new MemoryRegistry("HKCU");

            var first = CreateContainer(registry).Resolve<IAdditionalDataRequiredState>();
            // With nothing saved yet, the location is empty.
            Assert.Equal(string.Empty, first.LastSelectedLocation);
            first.LastSelectedLocation = "mb:Macro";
            first.Save();

            // A new container makes a new instance, so the value here came from the registry.
            Assert.Equal("mb:Macro", CreateContainer(registry).Resolve<IAdditionalDataRequiredState>().LastSelectedLocation);
        }

        private static IUnityContainer CreateContainer(MemoryRegistry registry)
        {
            var container = new UnityContainer();
            container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, registry);
            container.RegisterInstance<ILogger>(NullLogger.Instance);
            // One instance per container, read from and saved to this subkey.
            container.RegisterRegistrySettings<IAdditionalDataRequiredState, AdditionalDataRequiredState>(
                new ContainerControlledLifetimeManager(), true, @"Software\Belnetor\EViews\AdditionalDataRequiredView");
            return container;
        }
    }
}
