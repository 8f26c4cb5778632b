using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Numerical.GeneticOptimization
{
    /// <summary>
    /// The DNA represents all the bets which have been blended for this strategy
    /// </summary>
    public class VectorAutoregressionDNA
    {
        public VectorAutoregressionDNA(IEnumerable<int> missing)
        {
            Missing = missing;
        }

        public VectorAutoregressionDNA Blend(VectorAutoregressionDNA dna)
        {
            // Union drops duplicates and keeps first-occurrence order, this instance's entries
            // first; a null argument throws.
            return new VectorAutoregressionDNA(Missing.Union(dna.Missing));
        }

        public IEnumerable<int> Missing { get; }
    }

    /// <summary>
    /// The actual strategy, computed from the combination of the bets above... 
    /// </summary>
    public class VectorAutoregressionIndividual
    {
        public VectorAutoregressionIndividual(VectorAutoregressionDNA dna) : base()
        {
            DNA = dna;
        }

        public VectorAutoregressionDNA DNA { get; }
    }
}
