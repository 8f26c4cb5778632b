/*
 * Pairs a tab identifier with an iconic brush identifier as one record value.
 */
namespace ZallaRen.Browse.Actions;


public sealed record OverrideBrush(string TabId, string IconicBrushId);
