/*
 * Holds an integer scale factor with change notification and reads and writes it as XML; a factor
 * of zero is left out when saving.
 */
using ZallaRen.Communication;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;
using System.Xml.Linq;

namespace Belnetor.Excel.Core.EmbeddedDataStore.SeriesData
{
    /// <summary>
    /// class that holds all scale function based settings
    /// </summary>
    public sealed class ScaleAnalysisSetting : ViewModelBase, IXmlLoadSave
    {
        private int m_scaleFactor;

        #region Public Properties

        public int ScaleFactor
        {
            get => m_scaleFactor;
            set
            {
                if (value != m_scaleFactor)
                {
                    m_scaleFactor = value;
                    OnPropertyChanged(nameof(ScaleFactor));
                }
            }
        }

        #endregion

        #region IXmlLoadSave Members

        /// <summary>
        /// Reads Factor as an attribute of the element passed in, whereas saving nests it in a
        /// child ScaleSettings element, so a round trip needs that child element passed here.
        /// </summary>
        public void LoadFromXml(XElement document)
        {
            ScaleFactor = (int) document.AttributeOrThrow("Factor");
        }

        public void SaveToXml(XElement document)
        {
            if (ScaleFactor != 0)
            {
                var scaleSettings = new XElement("ScaleSettings");
                scaleSettings.Add(new XAttribute("Factor", ScaleFactor));
                document.Add(scaleSettings);
            }
        }

        public void CopyFromSetting(ScaleAnalysisSetting scaleSetting)
        {
            // Copies the backing field directly, so no PropertyChanged event is raised for
            // ScaleFactor.
            m_scaleFactor = scaleSetting.m_scaleFactor;
        }

        #endregion
    }
}
