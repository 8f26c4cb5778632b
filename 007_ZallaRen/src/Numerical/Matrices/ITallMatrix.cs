/*
 * Extends IMatrix with row and sub-matrix access, Transpose and Selfproject, which yields a
 * SymmetricMatrix; GetHorizontalSubMatrix stays an ITallMatrix.
 */
namespace ZallaRen.Numerical.Matrices
{
  public interface ITallMatrix : IMatrix
  {
    ITallMatrix GetHorizontalSubMatrix(int[] selection);

    Matrix GetSubMatrix(int rowStart, int columnStart, int rowEnd, int columnEnd);

    Matrix Transpose();

    Vector GetRow(int index);

    SymmetricMatrix Selfproject();
  }
}
