/*
 * A consumer is handed a provider through UpdateValues. The provider yields value sizes for a
 * coordinate calculator and the asking consumer, over a comparable struct value type.
 */
using System;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.ChartCommon
{
    public interface IValueSizeConsumer<TValue> where TValue : struct, IComparable {
        void UpdateValues(IValueSizeProvider<TValue> provider);
    }

    public interface IValueSizeProvider<TValue> where TValue : struct,IComparable {
        IEnumerable<ValueSize<TValue>> GetValues(CoordinateCalculator<TValue> coordinateCalculator, IValueSizeConsumer<TValue> consumer);
    }
}
