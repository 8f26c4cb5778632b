/*
 * Checks, without a view model, what the clear settings wizard's commands depend on. The first
 * test registers two registry accessors under the names root and state, plus a type whose
 * constructor takes a file accessor and two registry accessors. It checks that the named
 * parameters reach the right arguments. The second points the local application data folder into a
 * temporary directory, creates an auto-recovery file there, expands the special-folder path and
 * deletes it recursively. The third stores cache and dictionary settings in a memory registry,
 * loads them through the framework's settings repository and deletes the folder and file they
 * name. Each file test removes its temporary directory in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Xunit;
using ZallaRen;
using ZallaRen.Communication.Cache;
using ZallaRen.Communication.Entity;
using ZallaRen.Settings2;
using ZallaRen.Unity;
using ZallaRen.Utilities;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Wizard
{
    /// <summary>
    /// What the clear settings wizard's commands rest on below its view model (which needs WPF):
    /// the two registry keys handed to the view model, the clearing of the cache that the stored
    /// settings name, and the clearing of a folder named by a special-folder path.
    /// </summary>
    public class ClearSettingsTests
    {
        [Fact]
        public void RootAndStateKeysReachTheirOwnParametersAsTheWizardRegistersThem()
        {
            var container = new UnityContainer();
            container.RegisterType<IFileAccessor, FileOnDisk>();
            // The two accessors differ only by name and key, so they are registered as named
            // registrations to be told apart.
            container.RegisterType<IRegistryAccessor, RegistryAccessor>("root",
                new InjectionConstructor(RegistryHive.CurrentUser, @"SOFTWARE\Quanovel Financial"));
            container.RegisterType<IRegistryAccessor, RegistryAccessor>("state",
                new InjectionConstructor(RegistryHive.CurrentUser, @"SOFTWARE\Quanovel Financial\ApplicationState"));
            // The two resolved parameters fill the two IRegistryAccessor parameters in order, root
            // then state. The file accessor parameter is left for the container to resolve from
            // the default IFileAccessor registration, which the NotNull assertion checks.
            container.RegisterType<ViewModelLike>(new PartialInjectionConstructor(
                new ResolvedParameter<IRegistryAccessor>("root"),
                new ResolvedParameter<IRegistryAccessor>("state")));

            var model = container.Resolve<ViewModelLike>();

            Assert.Equal(@"SOFTWARE\Quanovel Financial", model.Root.Name);
            Assert.Equal(@"SOFTWARE\Quanovel Financial\ApplicationState", model.State.Name);
            Assert.NotNull(model.Files);
        }

        [Fact]
        public void AutoRecoveryFolderUnderLocalApplicationDataIsDeletedWithItsFiles()
        {
            var data = Path.Combine(Path.GetTempPath(), "belnetor-wizard-" + Guid.NewGuid().ToString("N"));
            var previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Outside Windows, .NET takes the local application data folder from XDG_DATA_HOME, so
            // the expansion below lands in the temporary directory; the old value is put back in
            // finally.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            try
            {
                var folder = Path.Combine(data, "Quanovel Financial", "AutoRecovery", "Document1");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "recovery.xml"), "<Document />");

                // As ShellViewModel.ExecuteClearAutoRestoreState names and deletes the folder.
                var path = PathUtilities.ExpandSpecialFolders(
                    $"{Path.Combine("${LocalApplicationData}", "Quanovel Financial", "AutoRecovery")}");
                new FileOnDisk().DeleteDirectory(path, true);

                Assert.False(Directory.Exists(Path.Combine(data, "Quanovel Financial", "AutoRecovery")));
                // Only the AutoRecovery folder and its contents go; its parent stays.
                Assert.True(Directory.Exists(Path.Combine(data, "Quanovel Financial")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
                Directory.Delete(data, true);
            }
        }

        [Fact]
        public void CacheFolderAndDictionaryDatabaseThatTheStoredSettingsNameAreDeleted()
        {
            var data = Path.Combine(Path.GetTempPath(), "belnetor-wizard-" + Guid.NewGuid().ToString("N"));
            var cache = Path.Combine(data, "Cache");
            var database = Path.Combine(data, "Dictionary.db");
            Directory.CreateDirectory(Path.Combine(cache, "entities"));
            File.WriteAllText(Path.Combine(cache, "entities", "usgdp.xml"), "<Entity />");
            File.WriteAllText(database, "dictionary");
            try
            {
                // The settings as the client stored them, registered as the wizard's bootstrapper
                // registers the framework's.
                var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
                user.Keys[@"Cache\OnDisk"] = new Dictionary<string, object> { { "BaseDirectory", cache } };
                user.Keys["DictionaryAttributeCollection"] = new Dictionary<string, object> { { "DatabaseFilePath", database } };
                var container = new UnityContainer();
                // Everything that DefaultFrameworkRegistration.Register and RegisterSettings need
                // is registered first: the resolver, the logger, both named registries, the
                // configurator and the file accessor.
                container.RegisterType<IResolver, UnityContainerAdapter>(new ContainerControlledLifetimeManager());
                container.RegisterInstance<ZallaRen.Common.Logging.ILogger>(ZallaRen.Common.Logging.NullLogger.Instance);
                container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.UserRegistryName, user);
                container.RegisterInstance<IRegistryAccessor>(SettingsUtilities.MachineRegistryName, new MemoryRegistry(SettingsUtilities.MachineRegistryName));
                container.RegisterSingleton<IFrameworkConfigurator, DefaultFrameworkConfigurator>();
                container.RegisterType<IFileAccessor, FileOnDisk>();
                DefaultFrameworkRegistration.Register(container);
                var settings = container.Resolve<ISettingsRepository>();
                DefaultFrameworkRegistration.RegisterSettings(settings, container.Resolve<IFrameworkConfigurator>());

                // As ShellViewModel.ExecuteClearCache loads both and deletes the folder, then the file.
                var fileCache = settings.Load<IOnDiskCacheConfiguration>().Result;
                var dictionary = settings.Load<IDictionaryAttributeCollectionConfiguration>().Result;
                var files = container.Resolve<IFileAccessor>();
                files.DeleteDirectory(fileCache.BaseDirectory, true);
                files.DeleteFile(dictionary.DatabaseFilePath);

                Assert.False(Directory.Exists(cache));
                Assert.False(File.Exists(database));
                // Only the named folder and file are deleted, so the data directory is still there
                // for the finally block to remove.
                Assert.True(Directory.Exists(data));
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }

        /// <summary>
        /// The constructor takes the file accessor first and the two registry accessors after it,
        /// so only the named registrations can tell root from state.
        /// </summary>
        public sealed class ViewModelLike
        {
            public ViewModelLike(IFileAccessor files, IRegistryAccessor root, IRegistryAccessor state)
            {
                Files = files;
                Root = root;
                State = state;
            }

            public IFileAccessor Files { get; }
            public IRegistryAccessor Root { get; }
            public IRegistryAccessor State { get; }
        }
    }
}
