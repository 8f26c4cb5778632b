// ReSharper disable once CheckNamespace
namespace ZallaRen.Numerical.GeneticOptimization;

/// <summary>
/// This delegate type is being used in the genetic optimization framework.
/// </summary>
/// <param name="values">The parameter array.</param>
/// <returns>The fitness as a double.</returns>
public delegate double GAFunction(Vector values);
