namespace ZallaRen.AnalyticsProperties.Analyses.SeriesMatrix;

/// <summary>
/// Holds details of a specific channel type
/// </summary>
public sealed partial class SeriesMatrixOrderDefinition : ChannelIdPropertiesBase
{
    private int m_matrixIndex;
    private int m_displayIndex;

    /// <summary>
    /// Ctor
    /// </summary>
    public SeriesMatrixOrderDefinition()
    {
        // Each definition gets a fresh channel id on creation, so copied or newly added entries do
        // not share an id.
        ChannelId = Manuscript.CreateChannelId();
    }

    /// <summary>
    /// Gets or sets the original index of the matrix
    /// </summary>
    [ManuscriptProperty("The original matrix index", Default = -1)]
    public int MatrixIndex
    {
        get => m_matrixIndex;
        set => UpdateProperty(ref m_matrixIndex, value);
    }

    /// <summary>
    /// Gets or sets the display index of the matrix
    /// </summary>
    [ManuscriptProperty("The display index", Default = -1)]
    public int DisplayIndex
    {
        get => m_displayIndex;
        set => UpdateProperty(ref m_displayIndex, value);
    }
}
