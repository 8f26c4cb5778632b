/*
 * Groups a presentation's optional title, identifier, size mode and optional fixed size.
 */
using System;
using System.Windows;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public record struct PresentationInformation(string? Title, Guid PresentationId, FavoriteSizeMode SizeMode, Size? FixedSize);
