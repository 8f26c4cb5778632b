/*
 * Declares a contract exposing a numeric DNA collection and a breeding operation.
 */
namespace ZallaRen.Numerical.GeneticOptimization;

using System.Collections.ObjectModel;

public interface IMarriage
{
    Collection<double> DNA { get; }

    VectorAutoregressionIndividual Breed();
}
