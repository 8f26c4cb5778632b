/*
 * Keeps a dialog's pane sizes, selected path and two publish profile choices alongside the window
 * position settings it inherits. Each marked property reads and writes its value under a string
 * key through the inherited GetValue and SetValue.
 */
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.PublishedAsset;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
    public class BinderToChartResourceDialogState : WindowPositionConfiguration
    {
        [Setting("180")]
		public string TreeWidth
		{
			// The getter and setter pass the same key string, so a value written here is read back
			// under that key.
			get { return this.GetValue<string>("TreeWidth"); }
			set { this.SetValue(value, "TreeWidth"); } 
		}
		[Setting("*")]
		public string TreeHeightUpper
		{
			get { return this.GetValue<string>("TreeHeightUpper"); }
			set { this.SetValue(value, "TreeHeightUpper"); } 
		}
		[Setting("*")]
		public string TreeHeightLower
		{
			get { return this.GetValue<string>("TreeHeightLower"); }
			set { this.SetValue(value, "TreeHeightLower"); } 
		}
		[Setting]
		public string SelectedPath
		{
			get { return this.GetValue<string>("SelectedPath"); }
			set { this.SetValue(value, "SelectedPath"); } 
		}
		[Setting]
		public PublishProfileSetting SelectedSizeProfile
		{
			get { return this.GetValue<PublishProfileSetting>("SelectedSizeProfile"); }
			set { this.SetValue(value, "SelectedSizeProfile"); } 
		}
		[Setting]
		public PublishProfileSetting SelectedWidthProfile
		{
			get { return this.GetValue<PublishProfileSetting>("SelectedWidthProfile"); }
			set { this.SetValue(value, "SelectedWidthProfile"); } 
		}
		/// <summary>
		/// Unmarked and without its own key, so it stores nothing itself; it only converts
		/// SelectedPath to and from an Mri.
		/// </summary>
		public ZallaRen.Common.Mri SelectedDirectory
		{
		    get
		    {
		        string path = this.SelectedPath;
		        if (path is null)
		        {
		            return null;
		        }
		        else
		        {
		            return new ZallaRen.Common.Mri(path);
		        }
		    }
		    // Stores the Mri's ToString text, which the getter passes back to the Mri constructor;
		    // a null value clears SelectedPath.
		    set { SelectedPath = value?.ToString(); }
		}  
    }
}
