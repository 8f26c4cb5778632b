/*
 * Holds one series entry. InputChannelId is its only Manuscript-attributed value, while Series,
 * HasInputError and ErrorText are marked as presentation properties. Every setter goes through
 * UpdateProperty from the base class.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

#pragma warning disable 1591

namespace ZallaRen.WpfClient.Analyses.BarChart
{
  public class UnusedSeriesProperties : ChannelPropertiesBase, ISeriesProperties
  {
    public UnusedSeriesProperties()  { }

    [ManuscriptProperty("Input channel id", Default = "")]
    public string InputChannelId
    {
      get => m_inputChannelId;
      set => UpdateProperty(ref m_inputChannelId, value);
    }

    [PresentationProperty]
    public Series Series
    {
      get => m_series;
      set => UpdateProperty(ref m_series, value);
    }

    [PresentationProperty]
    public bool HasInputError
    {
      get => m_hasInputError;
      set => UpdateProperty(ref m_hasInputError, value);
    }

    [PresentationProperty]
    public string ErrorText
    {
      get => m_errorText;
      set => UpdateProperty(ref m_errorText, value);
    }

    /// <summary>
    /// None of the fields has an initializer, so the strings and Series start null and
    /// HasInputError starts false until something sets them.
    /// </summary>
    private string m_inputChannelId;
    private string m_errorText;
    private bool m_hasInputError;
    private Series m_series;
  }
}
