/*
 * Holds a dialog's layout and selection state: a tree width and two tree heights kept as strings,
 * and the chosen directory kept as a path string. Every property reads and writes through the base
 * class's GetValue and SetValue, and SelectedDirectory converts that path to and from an Mri.
 */
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.WpfClient;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{
    public class CreatePublishedAssetDialogState : WindowPositionConfiguration
    {
        [Setting("180")]
        public string TreeWidth
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        [Setting("*")]
        public string TreeHeightUpper
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        [Setting("*")]
        public string TreeHeightLower
        {
            get => GetValue<string>();
            set => SetValue(value);
        }
        
        [Setting]
        public string SelectedPath
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// A null path reads as null. Otherwise a new Mri is built from the stored string on every
        /// read, and assigning null clears the path.
        /// </summary>
        public Mri? SelectedDirectory
        {
            get
            {
                var selectedPath = SelectedPath;

                if (selectedPath == null)
                    return null;

                return new(selectedPath);
            }
            set => SelectedPath = value?.ToString();
        }
    }
}
