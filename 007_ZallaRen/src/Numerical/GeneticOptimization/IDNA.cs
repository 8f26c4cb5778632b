// ReSharper disable once CheckNamespace
namespace ZallaRen.Numerical.GeneticOptimization;

/// <summary>
/// A genome that can be combined with another to produce a new one.
/// </summary>
public interface IDNA
{
    IDNA Blend(IDNA dna);
}
