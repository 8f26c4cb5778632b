using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Econometrics.Estimators;
using ZallaRen.Numerical;
using ZallaRen.Numerical.Matrices;

namespace ZallaRen.Analytics.Econometrics {
 
  /// <summary>
  /// Fits the base autoregression, then applies one Cholesky-based factor to the dependent
  /// variables, residuals and coefficients.
  /// </summary>
  public class StructuralVectorAutoregressionEstimator : VectorAutoregressionEstimator {
    /// <summary>
    /// Constructs the <see cref="StructuralVectorAutoregressionEstimator"/> object.
    /// </summary>
    /// <param name="dependentVariables">The dependent variables.</param>
    /// <param name="independentVariables">The independent variables.</param>
    public StructuralVectorAutoregressionEstimator(
      IList<Vector> dependentVariables, 
      LaggedMatrix independentVariables
      ) : base(dependentVariables, independentVariables) {
    }

    /// <summary>
    /// Constructs the <see cref="StructuralVectorAutoregressionEstimator"/> object.
    /// </summary>
    /// <param name="dependentVariables">The dependent variables.</param>
    /// <param name="independentVariables">The independent variables.</param>
    public StructuralVectorAutoregressionEstimator(
      IList<Vector> dependentVariables, 
      LaggedMatrix independentVariables, 
      StructuralVectorAutoregressionApproach approach, 
      Sign[] signs) : base(dependentVariables, independentVariables) {
      Approach = approach;
      // EquationCount is known only after the base constructor has run. The first constructor sets
      // no signs, so Signs stays null there.
      if (signs.Length != EquationCount) {
        throw new ArgumentException("The number of signs " + signs.Length.ToString() + " must equal the number of equations, " + EquationCount.ToString(), nameof(signs));
      }
      Signs = signs;
    }


    /// <summary>
    /// The diagonal associated with A matrix.
    /// </summary>
    public Sign[] Signs { get; }


    /// <summary>
    /// Gets the approach.
    /// </summary>
    public StructuralVectorAutoregressionApproach Approach { get; }


    /// <summary>
    /// Computes the matrix estimates.
    /// </summary>
    new public void Solve() {
      // Fit and compute estimate and residual matrices.
      Fit();
      // The factor is built from the residual matrix, so the residuals must exist before the
      // switch.
      ComputeEstimate();
      ComputeResiduals();

      // Compute the square decomposition.
      switch (Approach) {
        // A approach: LL^T = (Y - XB)(Y - XB)^T so that A = inverse(L^T)
        case StructuralVectorAutoregressionApproach.A:
          // The Cholesky step needs a positive-definite residual cross-product.
          UpperTriangularMatrix ch = ResidualMatrix.Selfproject().CholeskyDecompose();
          m_premultiplyingFactor = ch.Inverse().ToDense();
          break;
        // B approach: LL^T = (Y - XB)(Y - XB)^T so that A = LD^{-1}
        case StructuralVectorAutoregressionApproach.B:
          UpperTriangularMatrix ch2 = ResidualMatrix.Selfproject().CholeskyDecompose();
          // Diagonal is set only here and stays null under the A approach.
          Diagonal = ch2.Diagonal;
          // Scales each column to a unit diagonal; for example, a diagonal of 2 and 4 scales
          // columns by 0.5 and 0.25.
          m_premultiplyingFactor = ch2.Multiply(new DiagonalMatrix(1.0 / Diagonal)).ToDense();
          break;
      }

      // Premultiply the dependent variables.
      DependentVariables = (new Matrix(DependentVariables) * m_premultiplyingFactor).GetColumns().ToArray();

      // Postmultiply the residuals.
      ResidualMatrix = ResidualMatrix.Multiply(m_premultiplyingFactor);
      // All three transformations use the factor computed from the untransformed residuals.
      Matrix coefficients = new Matrix(CoefficientsList).Transpose();
      Matrix transformedCoefficients = m_premultiplyingFactor.Multiply(coefficients);
      CoefficientsList = transformedCoefficients.GetRows().ToList();
    }


    #region Data

    // The premultiplying factor.
    private Matrix m_premultiplyingFactor;


    /// <summary>
    /// The diagonal associated with the LT matrix.
    /// </summary>
    public Vector Diagonal { get; private set; }

    #endregion

  }
}
