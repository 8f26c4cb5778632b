/*
 * Holds an integer scale factor with change notification and loads and saves it as XML.
 */
using System.Xml.Linq;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    public sealed class ScaleAnalysisSetting : ViewModelBase, IXmlLoadSave
    {
        private int m_scaleFactor;

        public int ScaleFactor
        {
            get => m_scaleFactor;
            set
            {
                // Notifies only on an actual change.
                if (value == m_scaleFactor) return;
                m_scaleFactor = value;
                OnPropertyChanged(nameof(ScaleFactor));
            }
        }

        public void LoadFromXml(XElement document)
        {
            // Reads Factor from the element passed in, so the caller passes the ScaleSettings
            // element itself, not its parent.
            ScaleFactor = (int)document.AttributeOrThrow("Factor");
        }

        public void SaveToXml(XElement document)
        {
            // A factor of zero writes no element at all.
            if (ScaleFactor != 0)
            {
                var element = new XElement("ScaleSettings");
                element.Add(new XAttribute("Factor", ScaleFactor));
                document.Add(element);
            }
        }

        public void CopyFromSetting(ScaleAnalysisSetting scaleSetting)
        {
            // Writes the field directly, so no PropertyChanged is raised.
            m_scaleFactor = scaleSetting.m_scaleFactor;
        }
    }
}
