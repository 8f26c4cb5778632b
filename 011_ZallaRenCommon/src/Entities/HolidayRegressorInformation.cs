namespace ZallaRen.Common.Entities;

/// <summary>
///     Describes a holiday regressor to permit good distribution of holidays over sparse data set sample.
/// </summary>
public sealed record HolidayRegressorInformation(string Id, string Name, IReadOnlyList<string> Series);
