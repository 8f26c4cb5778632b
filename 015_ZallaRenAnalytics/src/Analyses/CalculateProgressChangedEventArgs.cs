namespace ZallaRen.Analytics.Analyses
{
  using System.ComponentModel;

  using ZallaRen.Common;

  /// <summary>
  /// Additional event arguments needed for some analysis.
  /// </summary>
  public class CalculateProgressChangedEventArgs : ProgressChangedEventArgs
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="CalculateProgressChangedEventArgs"/> class.
    /// </summary>
    /// <param name="progressPercentage">The progress percentage.</param>
    /// <param name="allAnnounced">True if all channel names have been announced.</param>
    /// <param name="canceled">True if the calculation was cancelled before all channels could be included in the completed percentage.</param> 
    public CalculateProgressChangedEventArgs(int progressPercentage, bool allAnnounced, bool canceled)
      : base(progressPercentage, null)
    {
      // These flags are carried along with the percentage; the user state is always null.
      this.AllAnnounced = allAnnounced;
      this.Canceled = canceled;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether all channel names have been announced.
    /// </summary>
    public bool AllAnnounced { get; }

    /// <summary>
    /// Gets a value indicating whether the calculation was cancelled before all channels could be included in the completed percentage.
    /// </summary>
    public bool Canceled { get; }

    #endregion
  }
}
