/*
 * Stores a fraction as two Int32 values and combines fractions by cross-multiplication with no
 * overflow checks, so products wrap in the default unchecked context. Add reduces its result by
 * the greatest common divisor while Multiply and Square do not, and equality and hashing compare
 * by value, so 1/2 equals 2/4.
 */
using System;

namespace ZallaRen.Numerical;

/// <summary>
/// A struct for doing fast (not very robust) integer fraction multiplication
/// </summary>
public struct Fraction : IEquatable<Fraction>
{

    private Int32 m_numerator;

    private Int32 m_denominator;

    public Fraction(Int32 numerator, Int32 denominator)
    {
        m_numerator = numerator;
        m_denominator = denominator;
    }

    public Fraction Square()
    {
        return new Fraction(m_numerator * m_numerator, m_denominator*m_denominator);
    }


    public Fraction Multiply(Fraction fraction)
    {
        return new Fraction(m_numerator * fraction.m_numerator, m_denominator * fraction.m_denominator);
    }


    /// <summary>
    /// Scales numerator and denominator alike, so the value does not change; like Add(Int32) and
    /// Simplify, it mutates this struct and has no effect when called on a copy.
    /// </summary>
    public void Multiply(Int32 factor)
    {
        m_numerator *= factor;
        m_denominator *= factor;
    }

    public static Fraction operator *(Fraction left, Fraction right)
    {
        return left.Multiply(right);
    }


    /// <summary>
    /// Adds a whole number: 1/3 plus 2 becomes 7/3.
    /// </summary>
    public void Add(Int32 number)
    {
        m_numerator += number * m_denominator;
    }

    /// <summary>
    /// 1/2 + 1/3 gives numerator 5, denominator 6 and gcd 1, so 5/6; 1/4 + 1/4 gives 8/16, which
    /// reduces to 1/2.
    /// </summary>
    public Fraction Add(Fraction fraction)
    {
        Int32 numerator = (m_numerator * fraction.m_denominator) + (fraction.m_numerator * m_denominator);
        Int32 denominator = m_denominator * fraction.m_denominator;

        Int32 gcm = GreatestCommonDivisor(numerator, denominator);
        return new Fraction(numerator / gcm, denominator / gcm);
    }

    /// <summary>
    /// Euclid's algorithm on absolute values; when both inputs are zero it returns 0, so reducing
    /// 0/0 divides by zero.
    /// </summary>
    private static Int32 GreatestCommonDivisor(Int32 a, Int32 b)
    {
        a = Math.Abs(a);
        b = Math.Abs(b);
        while (a != 0 && b != 0)
        {
            if (a > b)
                a %= b;
            else
                b %= a;
        }

        if (a == 0)
            return b;
        else
            return a;
    }

    public static Fraction operator +(Fraction left, Fraction right)
    {
        return left.Add(right);
    }


    public void Simplify()
    {
        Int32 gcm = GreatestCommonDivisor(m_denominator, m_numerator);

        m_numerator /= gcm;
        m_denominator /= gcm;
    }

    public bool Equals(Fraction other)
    {
        return ((m_numerator * other.m_denominator) == (m_denominator * other.m_numerator));
    }

    /// <summary>
    /// Cross-products give the right order only when both denominators have the same sign.
    /// </summary>
    public Int32 Compare(Fraction other)
    {
        Int32 left = m_numerator * other.m_denominator;
        Int32 right = m_denominator * other.m_numerator;

        if (left > right)
            return 1;

        if (left < right)
            return -1;

        return 0;
    }

    public static bool operator ==(Fraction one, Fraction another)
    {
        return one.Equals(another);
    }

    public static bool operator !=(Fraction one, Fraction another)
    {
        return !one.Equals(another);
    }


    public override Boolean Equals(Object obj)
    {
        if (obj is Fraction)
        {
            var objAsFraction = (Fraction)obj;
            return Equals(objAsFraction);
        }
        else
            return false;
    }

    /// <summary>
    /// Reduces the fraction and makes the denominator positive so equal fractions hash alike: 2/4
    /// and -1/-2 both become 1/2 and hash to 397 ^ 2 = 399.
    /// </summary>
    public override Int32 GetHashCode()
    {
        if (m_denominator == 0)
            return 0;

        Int32 gcm = GreatestCommonDivisor(m_numerator, m_denominator);
        Int32 numerator = m_numerator / gcm;
        Int32 denominator = m_denominator / gcm;
        if (denominator < 0)
        {
            numerator = -numerator;
            denominator = -denominator;
        }
        return (numerator * 397) ^ denominator;
    }

}
