/*
 * Marks a range of indices from Start up to End over a data array and measures values by their
 * distance from a fixed subtracting term, which is taken from the array or given directly;
 * RealValues gives absolute distances for the whole array and GetAt a signed one.
 */
using System;
using System.Linq;

namespace ZallaRen.Numerical;

public class AbsoluteDifferenceInterval
{
    private readonly double m_subtractingTerm;
    private readonly double[] m_data;

    private AbsoluteDifferenceInterval(double[] data, int start, int end, double subtractingTerm)
    {
        if (start > end)
            throw new ArgumentException("Start must be less than or equal to stop", "start");

        Start = start;
        End = end;
        m_subtractingTerm = subtractingTerm;
        m_data = data;
    }

    /// <summary>
    /// The term is read from data before this check runs, so an index outside the array throws
    /// IndexOutOfRangeException first.
    /// </summary>
    public AbsoluteDifferenceInterval(double[] data, int start, int end, int subtractingTermIndex) : this(data, start, end, data[subtractingTermIndex])
    {
        if (subtractingTermIndex > start) // the Start term needs to be greater than the subtraction term for the interval to be ascending!
            throw new ArgumentException("Subtracting term index must be less than the start index to yield an ascending interval", "subtractingTermIndex");
    }


    public int End { get; set; }
    public int Start { get; set; }
    public int CutOffPoint { get; set; }
    public AbsoluteDifferenceInterval Next { get; set; }

    public int Count
    {
        get { return End - Start; }
    }

    public double[] RealValues
    {
        get { return m_data.Select(x => Math.Abs(x - m_subtractingTerm)).ToArray(); }
    }


    /// <summary>
    /// Returns the first index from the given one, below End, whose absolute distance is at least
    /// comparer, or End if there is none; distances [1, 2, 5] with comparer 3 and index 0 return 2.
    /// </summary>
    public int ForwardLinearSearch(double comparer, int index)
    {
        for (; index < End; index++)
        {
            if (comparer <= RealValues[index])
                break;
        }

        return index;
    }

    public double GetAt(int index)
    {
        return m_data[index] - m_subtractingTerm;
    }
}
