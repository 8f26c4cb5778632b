/*
 * Declares a read-only description of a document to publish. It covers identifiers, source path,
 * comment, type, title, file name and publishing Uri, along with display size with its Unit and
 * fixed-size, animation and hover flags. The image content is held in two byte arrays, Image and
 * SvgImage, next to an ImageFormat value.
 */
using ZallaRen.Common.Enums;
using System;
namespace ZallaRen.PublishDocument
{
  public interface IPublishableDocument
  {
    string PublishId
    {
      get;
    }

    string SourcePath
    {
      get;
    }

    string AnalysisId
    {
      get;
    }

    string Comment
    {
      get;
    }

    PublishDocumentType Type
    {
      get;
    }

    PublishDocumentImageFormat ImageFormat
    {
      get;
    }

    string FileName
    {
      get;
    }

    string Title
    {
      get;
    }

    bool IsFixedSize
    {
      get;
    }

    byte[] Image
    {
      get;
    }

    byte[] SvgImage
    {
      get;
    }

    Uri PublishingUri
    {
      get;
    }

    double DisplayWidth
    {
      get;
    }

    double DisplayHeight
    {
      get;
    }

    ChartSizeUnit Unit
    {
      get;
    }

    bool UseAnimation
    {
      get;
    }

    bool UseHoverPopup
    {
      get;
    }
  }
}
