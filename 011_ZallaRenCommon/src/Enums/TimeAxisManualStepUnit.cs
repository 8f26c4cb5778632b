namespace ZallaRen.Common.Enums;

/// <summary>
/// Unit of step size for manual mode steps.
/// </summary>
public enum TimeAxisManualStepUnit
{
  /// <summary>
  /// The manual frequency is specified in number of days.
  /// </summary>
  Day,

  /// <summary>
  /// The manual frequency is specified in number of weeks.
  /// </summary>
  Week,

  /// <summary>
  /// The manual frequency is specified in number of months.
  /// </summary>
  Month,

  /// <summary>
  /// The manual frequency is specified in number of quarters.
  /// </summary>
  Quarter,

  /// <summary>
  /// The manual frequency is specified in number of years.
  /// </summary>
  Year,
}
