using System;
using System.IO;
using Microsoft.Win32;
using Unity;
using Unity.Injection;
using Xunit;
using ZallaRen.Unity;
using ZallaRen.Utilities;

namespace Belnetor.Tests.Wizard
{
    /// <summary>
    /// What the clear settings wizard's commands rest on below its view model (which needs WPF):
    /// the two registry keys handed to the view model, and the clearing of a folder named by a
    /// special-folder path.
    /// </summary>
    public class ClearSettingsTests
    {
        [Fact]
        public void RootAndStateKeysReachTheirOwnParametersAsTheWizardRegistersThem()
        {
            var container = new UnityContainer();
            container.RegisterType<IFileAccessor, FileOnDisk>();
            container.RegisterType<IRegistryAccessor, RegistryAccessor>("root",
                new InjectionConstructor(RegistryHive.CurrentUser, @"SOFTWARE\Quanovel Financial"));
            container.RegisterType<IRegistryAccessor, RegistryAccessor>("state",
                new InjectionConstructor(RegistryHive.CurrentUser, @"SOFTWARE\Quanovel Financial\ApplicationState"));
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
                Assert.True(Directory.Exists(Path.Combine(data, "Quanovel Financial")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
                Directory.Delete(data, true);
            }
        }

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
