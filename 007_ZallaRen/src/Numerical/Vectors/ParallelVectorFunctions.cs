namespace ZallaRen.Numerical.Vectors
{
    /// <summary>
    /// Vector functions that run in parallel. The estimators import this class statically
    /// (<c>using static</c>); none of them calls a function of it at present.
    /// </summary>
    public static class ParallelVectorFunctions
    {
    }
}
