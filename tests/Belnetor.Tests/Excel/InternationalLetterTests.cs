using Belnetor.Excel.Core.Utilities;
using Belnetor.Excel.Utilities;
using Belnetor.Tests.Communication;
using ExcelHost;
using Unity;
using Xunit;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.ExcelProvider;
using MemoryRegistry = Belnetor.Tests.Core.SettingsTests.MemoryRegistry;

namespace Belnetor.Tests.Excel
{
    /// <summary>
    /// At its start the add-in asks Excel for the row and column letters of its language and stores
    /// them where pasted cell references are read with them.
    /// </summary>
    public class InternationalLetterTests
    {
        [Fact]
        public void The_letters_of_a_German_Excel_are_stored_in_the_users_settings()
        {
            var user = new MemoryRegistry(SettingsUtilities.UserRegistryName);
            var container = CommunicationRegistrationTests.CreateContainer(user);
            container.RegisterInstance<ICultureChanger>(new CultureChanger(1033));
            container.Resolve<ISettingsRepository>().RegisterRegistrySetting<IInternationalExcelLetterSettings, InternationalExcelLetterSettings>(false, "InternationalLetters");

            var germanExcel = new ExcelApplication { ReferenceLetters = ("Z", "S") };

            container.Resolve<InternationalLetterDetector>().StoreLettersIfPossible(germanExcel);

            Assert.Equal("Z", user.Keys["InternationalLetters"]["InternationalRowLetter"]);
            Assert.Equal("S", user.Keys["InternationalLetters"]["InternationalColumnLetter"]);
        }
    }
}
