/*
 * Collects linear restrictions across several regression equations and writes them as a matrix R
 * and a vector r over all coefficients stacked side by side. The constructor records where each
 * equation's columns start, and GetIndex maps an equation and coefficient to a global column,
 * shifted by one when that equation uses an intercept. ImplicitRestrictions gives R with one row
 * per restriction, and ExplicitRestrictions pads it into a square system.
 */
using ZallaRen.Numerical.Matrices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Analytics.Econometrics;

namespace ZallaRen.Numerical;

public class GeneralizedLeastSquaresRegressionRestrictionCalculator
{
    private readonly int m_columnCount;
    private readonly int[] m_indexLevels;


    protected IList<bool> UsingInterceptList { get; }

    public GeneralizedLeastSquaresRegressionRestrictionCalculator(IList<IMatrix> designMatrices, IList<bool> usingInterceptList)
    {
        m_intercepts = usingInterceptList;
        var numCo = designMatrices.Count;
        UsingInterceptList = usingInterceptList;

        m_indexLevels = new int[designMatrices.Count];
        m_columnCount = designMatrices.Sum(x => x.ColumnCount);

        // Column counts 3, 2, 4 give m_indexLevels of [0, 3, 5] and a total of 9 columns; the first
        // slot is never written.
        int index = 0;
        int levelCounter = 0;
        foreach (var desMat in designMatrices.Take(numCo - 1))
        {
            index += desMat.ColumnCount;
            m_indexLevels[++levelCounter] = index;
        }

        Restrictions = new();
    }

    private readonly IList<bool> m_intercepts;

    /// <summary>
    /// Keyed by the restriction itself, so adding one equal to a stored restriction throws from
    /// Dictionary.Add before Count changes.
    /// </summary>
    protected Dictionary<GeneralizedLeastSquaresRegressionRestriction, GeneralizedLeastSquaresRegressionRestriction> Restrictions { get; }

    public int Count { get; private set; }

    public void Add(GeneralizedLeastSquaresRegressionRestriction restriction)
    {
        Restrictions.Add(restriction, restriction);
        Count++;
    }

    public void Add(IEnumerable<GeneralizedLeastSquaresRegressionRestriction> restrictions)
    {
        foreach (var res in restrictions)
        {
            Add(res);
        }
    }

    public void Remove(GeneralizedLeastSquaresRegressionRestriction restriction)
    {
        Restrictions.Remove(restriction);
        Count--;
    }


    public Tuple<Matrix, Vector> ExplicitRestrictions()
    {
        var total = ImplicitRestrictions();

        int dim = total.Item1.ColumnCount;
        var bigMatrix = new Matrix(dim, dim);
        bigMatrix.SetSubMatrix(0, 0, total.Item1);
        // Square in the total column count: R fills the top Count rows and the identity is added
        // on the rows below them; the right side holds r in its first Count entries.
        for (int i = Count; i < dim; i++)
        {
            bigMatrix[i, i] += 1.0;
        }
        var matrix = bigMatrix;

        var answer = new Vector(dim);
        answer.SetRange(0, total.Item2);

        return Tuple.Create(matrix, answer);
    }

    /// <summary>
    /// R and r each enumerate the same dictionary once with no change in between, so row k of R
    /// matches entry k of r.
    /// </summary>
    public Tuple<Matrix, Vector> ImplicitRestrictions()
    {
        Matrix dataMatrix = new Matrix(Count, m_columnCount);
        int row = 0;
        foreach (var res in Restrictions.Values)
        {
            // To add the second equation
            for (int i = 0; i < res.Equations.Count; i++)
            {
                // Equations, Variables and Multipliers are parallel lists; if one restriction
                // names a coefficient twice, only the last multiplier is kept.
                int equationIndex = res.Equations[i];
                int variableIndex = res.Variables[i];
                double multiplier = res.Multipliers[i];
                dataMatrix[row, GetIndex(equationIndex, variableIndex)] = multiplier;
            }
            row++;
        }

        return Tuple.Create(dataMatrix, new Vector(Restrictions.Select(x => x.Value.Result)));
    }

    private int GetIndex(int equationIndex, int coefficientIndex)
    {
        // With levels [0, 3, 5], equation 1 coefficient 0 with an intercept maps to column 3 + 0 +
        // 1 = 4.
        return m_indexLevels[equationIndex] + coefficientIndex + (m_intercepts[equationIndex] == true ? 1 : 0);
    }

    /// <summary>
    /// Throws once Count reaches one less than the column total; with 9 columns, that happens at 8
    /// restrictions.
    /// </summary>
    protected void CheckCount()
    {
        if (Count >= m_columnCount - 1)
        {
            throw new OverflowException("The maximum number of restrictions has been reached");
        }
    }
}
