using System;
using System.Globalization;
using Microsoft.Win32;

namespace Belnetor.Excel
{
    public class AutomationAddInRegister : IAutomationAddInRegister
    {
        /// <summary>
        /// Registers the AddIn to automatically load in Excel.
        /// 
        /// In Excel 2010, there is a registry value for each AddIn that should be loaded automatically
        /// If none of the previously registered AddIns are of the same type (as determined by ProgId), 
        /// then a new key entry is written.
        /// The entry must start with "OPEN", but in the case of an AddIn of a different type has already
        /// registerd, then that internal identifier is prefixed with a number. (e.g. OPEN3) .
        /// </summary>
        /// <param name="excelVersion"></param>
        /// <param name="progId"></param>
        public void Register(int excelVersion, string progId)
        {
            // Rejects versions below 10 before they are formatted into the registry path.
            if (excelVersion < 10)
            {
                throw new ArgumentException("Excel version below 10", nameof(excelVersion));
            }
            if (string.IsNullOrEmpty(progId))
            {
                throw new ArgumentException("Prog Id is null or empty", nameof(progId));
            }

            var isProgIdFound = false;
            // The first auto-load entry is named "OPEN"; later ones get the lowest unused number,
            // starting from the count of existing entries, appended.
            var newKeyEntry = "OPEN";

            // Registery key for loading the Excel AddIn
            var autoLoadKey = Registry.CurrentUser.OpenSubKey(
                "Software\\Microsoft\\Office\\" + excelVersion.ToString("##.0", CultureInfo.InvariantCulture) + "\\Excel\\Options", true);

            // With no Options key for this version, nothing is written.
            if (autoLoadKey != null)
            {
                // Registry entry to identify the addin
                string[] openKeyEntries = autoLoadKey.GetValueNames();

                // Counts existing OPEN entries; with two present the new entry becomes "OPEN2".
                int i = 0;

                // iterate all value names starting with OPEN
                foreach (string openKeyEntry in openKeyEntries)
                {
                    if (openKeyEntry.StartsWith("OPEN", false, CultureInfo.CurrentCulture))
                    {
                        var openKeyValue = (string)autoLoadKey.GetValue(openKeyEntry);

                        // Matches by substring, so any value containing the prog id counts as
                        // already registered.
                        if (openKeyValue.Contains(progId))
                        {
                            isProgIdFound = true;
                        }

                        i = i + 1;
                    }

                }

                if (!isProgIdFound)
                {
                    // With no existing entries the name stays plain "OPEN".
                    while (Array.Exists(openKeyEntries, n => string.Equals(n, i > 0 ? "OPEN" + i : "OPEN", StringComparison.OrdinalIgnoreCase)))
                        i = i + 1;
                    if (i > 0)
                        newKeyEntry += i;

                    // The value has the form /A "progId".
                    autoLoadKey.SetValue(newKeyEntry, string.Format(CultureInfo.CurrentCulture, "/A \"{0}\"", progId));

                    RegistryKey managerKey = Registry.CurrentUser.OpenSubKey(
                        "Software\\Microsoft\\Office\\" + excelVersion.ToString("##.0", CultureInfo.InvariantCulture) + "\\Excel\\Add-in Manager", true);

                    // Removes the add-in's entry from Add-in Manager, if present, after writing
                    // the auto-load entry; a missing value is not an error.
                    managerKey?.DeleteValue(progId, false);

                }
            }
        }
    }
}
