using System;
namespace ZallaRen.Common.Entities;

/// <summary>
/// Extra properties on an observation
/// </summary>
[Flags]
public enum ObservationProperties
{
  /// <summary>
  /// No extra properties.
  /// </summary>
  None = 0,

  /// <summary>
  /// The observation is a forecast.
  /// </summary>
  Forecast = 1,

  /// <summary>
  /// The observation has been revised.
  /// </summary>
  Revision = 2,

  /// <summary>
  /// The observation has been skipped.
  /// </summary>
  Skip = 4,

  /// <summary>
  /// The observation is new.
  /// </summary>
  New = 8,

  /// <summary>
  /// The observation indicates an error when retrieving the series.
  /// </summary>
  Error = 16,
}
