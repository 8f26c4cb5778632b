/*
 * Holds the definition of one document to publish: identity, title, source, size, format, options
 * and the rendered image bytes. The copy constructor takes every value from an existing
 * publishable document and keeps no state. The state constructor seeds Type and ImageFormat from
 * the shared publish state and writes every later change of either one back to that state.
 */
using ZallaRen;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Utilities;
using ZallaRen.PublishDocument;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace Belnetor.MainApp.Modules.PublishWebActivity.ViewModels;

public sealed partial class PublishedDocumentDefinitionViewModel: ViewModelBase, IPublishableDocument
{
    /// <summary>
    /// Null when built by the copy constructor; then changes to Type and ImageFormat stay local.
    /// </summary>
    private readonly IPublishWebDocumentsState? m_state;

    [ObservableProperty]
    private string? comment;
    
    /// <summary>
    /// Starts as true unless a source document sets it otherwise.
    /// </summary>
    public bool UseHoverPopup { get; set; } = true;

    private PublishDocumentImageFormat m_imageFormat = PublishDocumentImageFormat.Png;

    public PublishedDocumentDefinitionViewModel(IPublishableDocument source)
    {
        PublishId = source.PublishId;
        AnalysisId = source.AnalysisId;
        Comment = source.Comment;
        Type = source.Type;
        IsFixedSize = source.IsFixedSize;
        // A fixed-size source leaves DisplayWidth and DisplayHeight at zero instead of copying
        // them.
        if (!IsFixedSize)
        {
            DisplayWidth = source.DisplayWidth;
            DisplayHeight = source.DisplayHeight;
        }
        Image = source.Image;
        SvgImage = source.SvgImage;
        FileName = source.FileName;
        Title = source.Title;
        PublishingUri = source.PublishingUri;
        ImageFormat = source.ImageFormat;
        UseAnimation = source.UseAnimation;
        UseHoverPopup = source.UseHoverPopup;
    }

    public PublishedDocumentDefinitionViewModel(IPublishWebDocumentsState state)
    {
        m_state = state ?? throw new ArgumentNullException(nameof(state));
        // The state keeps the type as an int, so it is cast on the way in and on the way out.
        m_type = (PublishDocumentType)state.PublishingType;
        m_imageFormat = state.PublishingFormat;
    }

    public string Title { get; set; } = default!;

    /// <summary>
    /// Builds a new wrapper from Title on each read, for numeric-aware ordering.
    /// </summary>
    public NumericallyOrderedString NumericallyOrderableTitle => new(Title);

    public string PublishId { get; set; } 
    public PublishDocumentImageFormat ImageFormat
    {
        get => m_imageFormat;
        set
        {
            if (m_imageFormat != value)
            {
                m_imageFormat = value;
                // The state is written only when the value actually changes, because the
                // equal-value check returns first.
                if (m_state is not null)
                    m_state.PublishingFormat = value;
                OnPropertyChanged(nameof(ImageFormat));
            }
        }
    }

    public string FileName { get; set; } = default!;

    public string? SourcePath { get; set; }


    public string? AnalysisId { get; set; }

    public bool IsFixedSize { get; set; }


    private PublishDocumentType m_type;
    public PublishDocumentType Type
    {
        get => m_type;
        set
        {
            if (m_type != value)
            {
                m_type = value;
                // Like ImageFormat, the type reaches the shared state only on a real change,
                // stored as its int value.
                if (m_state is not null)
                    m_state.PublishingType = (int)value;
                OnPropertyChanged(nameof(Type));
            }
        }
    }

    /// <summary>
    ///  contains a png image as a byte array
    /// </summary>
    public byte[]? Image { get; set; }

    /// <summary>
    /// Contains the svg image as a byte array;
    /// </summary>
    public byte[]? SvgImage { get; set; }
    public Uri? PublishingUri { get; }
    public double DisplayWidth { get; set; }

    public double DisplayHeight { get; set; }

    public bool UseAnimation { get; set; }
    public ChartSizeUnit Unit { get; set; }
}
