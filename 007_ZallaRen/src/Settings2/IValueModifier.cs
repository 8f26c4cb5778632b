/*
 * Declares conversion toward TargetType; the reverse, TryConvertBack, reports failure by returning
 * false.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.Settings2
{
  public interface IValueModifier
  {
    bool IsLocalOnly
    {
      get;
    }

    Type TargetType
    {
      get;
    }

    object Convert(object value);

    bool TryConvertBack(Type sourceType, object value, [NotNullWhen(true)] out object convertedValue);
  }
}
