/*
 * Wraps a single string in a value type that compares by value.
 */
namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public record struct StringValue(string String);
