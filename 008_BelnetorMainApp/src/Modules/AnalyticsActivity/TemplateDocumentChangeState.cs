/*
 * Holds one visibility value, which is Collapsed when none is given.
 */
using System.Windows;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

public record TemplateDocumentChangeState(Visibility Show = Visibility.Collapsed);
