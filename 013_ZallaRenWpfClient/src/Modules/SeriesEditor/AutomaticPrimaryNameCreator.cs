/*
 * Produces the first unused series primary name of the form prefix + "s" + number.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    /// <summary>
    /// Utility for automatically assigning primary names to new series.
    /// </summary>
    public static class AutomaticPrimaryNameCreator
    {
        public static string CreateName(ISet<string> existingPrimaryNames, string prefix = "ih:mb:doc:")
        {
            var suffixNumber = 1;
            // Counts up from 1 and returns the first free name. With prefix "p" and existing
            // {"ps1","ps2"}, it tries ps1 and ps2, then returns ps3.
            while (true)
            {
                string newName = prefix + "s" + suffixNumber;
                if (!existingPrimaryNames.Contains(newName))
                {
                    return newName;
                }
                suffixNumber += 1;
            }
        }
    }
}
