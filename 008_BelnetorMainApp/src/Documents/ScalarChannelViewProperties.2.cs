using System;
using System.Diagnostics.CodeAnalysis;

using ZallaRen.AnalyticsProperties.Analyses.Scalar;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;


namespace Belnetor.MainApp.Documents
{
  /// <summary>
  /// This view model class provides the Scalar channel properties to a view.
  /// </summary>
  public sealed class ScalarChannelViewProperties
    : ScalarChannelProperties,
      IStandardChannelView // We provide an interface that StandardChannelView can use to set the Region.View.AnalysisChannelId common property at View Load.
  {
    /// <summary>
    /// The local reference to the manuscript document view model.
    /// </summary>
    private IManuscriptDataViewModel m_document;

    /// <summary>
    /// Provides access to the description shown in the analysis series header.
    /// </summary>
    public string Description
    {
      get { return m_description; }
      set { UpdateProperty(ref m_description, value); }
    }
    /// <summary>
    /// Provides a value indicating if the channel is flagged as having input errors.
    /// </summary>
    public bool HasInputError
    {
      get { return m_hasInputError; }
      set { UpdateProperty(ref m_hasInputError, value);
      }
    }
    /// <summary>
    /// Provides or sets the group number that the analysis series is grouped with.
    /// </summary>
    public int? GroupNumber
    {
      get { return m_groupNumber; }
      set { UpdateProperty(ref m_groupNumber, value); }
    }
    /// <summary>
    /// A local member of the same name.
    /// </summary>
    private int? m_groupNumber;
    /// <summary>
    /// A local member of the same name.
    /// </summary>
    private bool m_hasInputError;
    /// <summary>
    /// A local member of the same name.
    /// </summary>
    private string m_description;

    /// <summary>
    /// Gets or sets the value (on/off) of the ExtendedProperties object immediately.
    /// </summary>
    /// <remarks>
    /// Use this instead of IsIncluded when updating from application.
    /// </remarks>
    public bool ActualIsIncluded
    {
      get { return IsIncluded; }
      set
      {
        // Only a real change opens an undo transaction, so setting the same value again adds no
        // empty undo step.
        if (value != IsIncluded)
        {
          // Setting IsIncluded and clearing IsNew inside one transaction makes them a single undo
          // step; they are only recorded once Commit runs.
          using (var tran = new ManuscriptViewModelUndoTransaction(m_document, "Change of series inclusion"))
          {
            // Hack: To solve a TFS 400332 and 400323 we provide an extra property that 
            // implements a change transaction. This forces the first price to be correct.
            IsIncluded = value;
            // Any explicit inclusion change marks the series as no longer new, even when it is
            // switched back on.
            IsNew = false;
            tran.Commit();
          }
        }
      }
    }

    /// <summary>
    /// Provides or sets the analysis channel id through the standard channel view interface.
    /// </summary>
    string IStandardChannelView.AnalysisChannelId
    {
      get { return AnalysisChannelId; }
      set { AnalysisChannelId = value; }
    }

    /// <summary>
    /// Initializes the view model with the supplied values.
    /// </summary>
    /// <param name="document">The manuscript document view model.</param>
    public void Initialize(
      [DisallowNull] IManuscriptDataViewModel document)
    {
      // Initialize must run before ActualIsIncluded is set, because the undo transaction needs the
      // document.
      m_document = document ?? throw new ArgumentNullException(nameof(document));
    }

    /// <summary>
    /// Event procedure for the PropertyChanged event of the base class.
    /// </summary>
    /// <param name="e">the event arguments.</param>
    protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      // Views bind to ActualIsIncluded, so a change to IsIncluded from anywhere, undo included,
      // must also be raised under that name.
      if (e.PropertyName == nameof(IsIncluded))
      {
        OnPropertyChanged(nameof(ActualIsIncluded));
      }
    }
  }
}
