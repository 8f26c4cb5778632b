/*
 * Genetic-algorithm building blocks in two separate strands: a Genome with genes in [0,1),
 * single-point crossover and averaging mutation, ordered by GenomeComparer; and a Population of
 * real-valued Individuals bred through Marriage, where higher fitness is better. A Population
 * draws and scores random parents when it is built. Each generation of an evolution loop then runs
 * a breeding method that fills m_children, followed by NaturalSelection, which merges those
 * children with a slice of the parents, sorts them by fitness from highest down and truncates.
 * Because NaturalSelection reads m_children, some breeding method must run before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Numerics;
using Math = System.Math;

namespace ZallaRen.Numerical.GeneticOptimization
{
    /// <summary>
    /// Fixed-length gene vector with its own Random, fitness and mutation rate; MutationRate starts
    /// at 0, so Mutate changes nothing until it is set.
    /// </summary>
    public class Genome
    {
        private readonly Random m_random = new();

        /// <summary>
        /// Fills every gene with a uniform draw in [0,1).
        /// </summary>
        public Genome(int length)
        {
            Length = length;
            Genes = new Vector(length);
            CreateGenes();
        }

        /// <summary>
        /// Passing false leaves all genes at their initial Vector values; Crossover uses this so it
        /// can write every gene itself.
        /// </summary>
        public Genome(int length, bool createGenes)
        {
            Length = length;
            Genes = new Vector(length);
            if (createGenes)
                CreateGenes();
        }

        /// <summary>
        /// Copies the array element by element, so changing genes later does not affect this
        /// genome.
        /// </summary>
        public Genome(ref double[] genes)
        {
            Length = genes.GetLength(0);
            Genes = new Vector(Length);
            for (int i = 0; i < Length; i++)
            {
                Genes[i] = genes[i];
            }
        }

        private void CreateGenes()
        {
            for (int n = 0; n < Length; n++)
            {
                Genes[n] = m_random.NextDouble();
            }
        }

        /// <summary>
        /// Assumes same size, do not call otherwise
        /// </summary>
        /// <param name="genome2"></param>
        /// <param name="child1"></param>
        /// <param name="child2"></param>
        public void Crossover(ref Genome genome2, out Genome child1, out Genome child2)
        {
            // The cut point lies in [0, Length), so child1 never consists only of this genome's
            // genes. With Length 5 and divider 2, child1 gets genes 0–1 from this genome and 2–4
            // from genome2, and child2 gets the mirror image.
            int divider = (int)(m_random.NextDouble() * Length);

            child1 = new Genome(Length, false);
            child2 = new Genome(Length, false);
            for (int n = 0; n < Length; n++)
            {
                if (n < divider)
                {
                    child1.Genes[n] = Genes[n];
                    child2.Genes[n] = genome2.Genes[n];
                }
                else
                {
                    child1.Genes[n] = genome2.Genes[n];
                    child2.Genes[n] = Genes[n];
                }
            }
        }

        public void Mutate()
        {
            for (int n = 0; n < Length; n++)
            {   
                // A chosen gene is averaged with a fresh draw, so a gene in [0,1) stays in [0,1).
                // For example, 0.8 and a draw of 0.2 give 0.5.
                if (m_random.NextDouble() < MutationRate)
                {
                    Genes[n] = (Genes[n] + m_random.NextDouble()) / 2;
                }
            }
        }

        /// <summary>
        /// Writes genes 0 to Length-1 into the caller's vector, which must hold at least Length
        /// entries.
        /// </summary>
        public void GetValues(ref Vector values)
        {
            for (int n = 0; n < Length; n++)
            {
                values[n] = (double)Genes[n];
            }
        }

        public Vector Genes { get; }

        public double Fitness { get; set; }

        public double MutationRate { get; set; }

        public int Length { get; }
    }


    /// <summary>
    /// Sorts genomes by ascending fitness and throws for any argument that is not a Genome.
    /// </summary>
    public sealed class GenomeComparer : IComparer
    {
        public GenomeComparer()
        {            
        }

        public int Compare(object x, object y)
        {
            if (x is not Genome genome1 || y is not Genome genome2)
                throw new ArgumentException("Not of type Genome");

            if (genome1.Fitness > genome2.Fitness)
                return 1;
            if (genome1.Fitness == genome2.Fitness)
                return 0;
            return -1;
        }
    }

    /// <summary>
    /// DNA is a vector. Something structured must inherit this and add this to a node
    /// </summary>
    public class IIndividual
    {
        public double Fitness { get; }

        public Vector DNA { get; }
    }

    /// <summary>
    /// Every individual has DNA in his nodes
    /// Sourced from http://natureofcode.com/book/chapter-9-the-evolution-of-code/
    /// </summary>
    public class Individual
    {
        private readonly Random m_random;
        private readonly double m_mutationRate;

        /// <summary>
        /// The caller supplies the Random and the probability that each gene is mutated.
        /// </summary>
        public Individual(Vector dna, double mutationRate, Random random)
        {
            m_mutationRate = mutationRate;
            DNA = dna;
            m_random = random;
        }

        /// <summary>
        /// Leaves the mutation rate at 0. Because NextDouble is never below 0, Mutate leaves such
        /// an individual's DNA unchanged.
        /// </summary>
        public Individual(Vector dna)
        {
            DNA = dna;
            m_random = new Random();
        }

        /// <summary>
        /// Fitness is a function of DNA where DNA is expected as passed through from constructor
        /// </summary>
        public double Fitness { get; set; }

        public Vector DNA { get; private set; }

        /// <summary>
        /// Every gene gets its own fresh weight s in [0,1), so the child lies gene by gene between
        /// its parents. For example, mom 2, dad 4 and s = 0.25 give 2.5. dad must have at least
        /// mom.Count entries.
        /// </summary>
        public static Vector Crossover(Vector mom, Vector dad, Random random, double split = 0.1)
        {
            var single_crossover_point = Convert.ToInt32(random.NextDouble() * mom.Count);

            var child = new Vector(mom.Count);

            // Each gene is combined with a weight
            for(int i = 0; i < mom.Count; ++i)
            {
                split = random.NextDouble();
                child[i] = mom[i] * (1 - split) + dad[i] * split;
            }

            return child;
        }

        /// <summary>
        /// Each gene that is selected changes by a factor in (-share/2, share/2] of its own value,
        /// so a gene of 0 never moves. For example, a gene of 10 with share 0.2 and a draw of 0.1
        /// becomes 10 + 10·0.4·0.2 = 10.8.
        /// </summary>
        public void Mutate(double share)
        {
            for (int i = 0; i < DNA.Count; i++)
            {
                if (m_random.NextDouble() < m_mutationRate)
                    DNA[i] += DNA[i] * (0.5 - m_random.NextDouble()) * share;
            }
        }

        public void GradientDescentMutate (Func<Vector, double> func, Vector oldDNA )
        {
            var delta = DNA - oldDNA;
            var gradient = new Vector(DNA.Count);
            DNA.Gradient(func, 1e-6);

            var oldDNAgradient = new Vector(oldDNA.Count);
            for (int i = 0; i < gradient.Count; ++i)
            {
                var aux = new Vector(gradient.Count);
                aux[i] = 1e-6;

                // Forward differences with step 1e-6, using a unit vector scaled by the same step.
                // This costs four calls to func per gene.
                gradient[i] = (func(DNA + aux) - func(DNA)) / (1e-6);

                oldDNAgradient[i] = (func(oldDNA + aux) - func(oldDNA)) / (1e-6);
            }

            _ = delta.DotProduct(gradient - oldDNAgradient) / (gradient - oldDNAgradient).Norm();

            // Adding the gradient moves DNA towards larger func values by a fixed factor of 1e-5,
            // which matches the maximisation in Population.
            DNA += gradient * 1e-5;
        }
    }

    /// <summary>
    /// what a passionate kiss :(
    /// </summary>
    public class Marriage
    {
        public Marriage(Individual mom, Individual dad)
        {
            Mom = mom;
            Dad = dad;
        }

        private Individual Dad { get; }

        private Individual Mom { get; }

        /// <summary>
        /// Above parameter is merely [0,1] value
        /// </summary>
        /// <param name="dadsShare"></param>
        /// <returns></returns>
        public Individual Breed(double dadsShare)
        {
            // The child is a linear blend: a dadsShare of 0.3 gives 0.3·dad + 0.7·mom. It is built
            // with the one-argument constructor, so its mutation rate is 0.
            var dna = Dad.DNA * dadsShare + Mom.DNA * (1.0 - dadsShare);

            return new Individual(dna);
        }

        /// <summary>
        /// L1 distance between the parents' DNA, accumulated with SumKahan. Both vectors are
        /// expected to have the same length.
        /// </summary>
        public double Heterogeneity()
        {
            SumKahan sum = new();
            for (int i = 0; i != Mom.DNA.Count; ++i)
            {
                sum.Add(Math.Abs(Mom.DNA[i] - Dad.DNA[i]));
            }

            return sum.Sum;
        }
    }

    /// <summary>
    /// Holds the current parents and the latest batch of children. Fitness is always computed with
    /// m_fitnessFunction as soon as an individual is created.
    /// </summary>
    public class Population
    {
        private readonly double m_matingPool;
        private readonly Func<Vector, double> m_fitnessFunction;
        private readonly Random m_randomizer;
        private readonly double m_degreeOfElitism;
        private Individual[] m_parents;
        private Individual[] m_children;

        public Population(
            int populationSize, 
            double scale, 
            int numberOfGenes, 
            double matingPool, 
            double degreeOfElitism, 
            Func<Vector, double> fitnessFunction,
            Vector centers = null)
        {
            // The centers length is checked first, and the mating-pool share is checked after the
            // fitness function has been stored.
            if(centers != null && centers.Count != numberOfGenes)
                throw new InvalidOperationException("centers must be same as number of genes");

            m_fitnessFunction = fitnessFunction;
            if (matingPool <= 0 || matingPool > 1)
                throw new ArgumentException("Mating pool must be a share, greater than 0 and less than or equal to 1", nameof(matingPool));

            m_matingPool = matingPool;
            m_parents = new Individual[populationSize];
            m_degreeOfElitism = degreeOfElitism;
            m_randomizer = new Random();
            for (int i = 0; i < populationSize; i++)
            {
                // Each gene is drawn uniformly within scale/2 of its center, or of 0 when no
                // centers are given.
                var vec = new Vector(numberOfGenes);
                for (int j = 0; j < numberOfGenes; j++)
                {
                    // Centers give the initial population a nonzero mean
                    vec[j] = (centers != null ? centers[j] : 0) + (0.5 - m_randomizer.NextDouble()) * scale;
                }

                Individual parent = new(vec);
                parent.Fitness = m_fitnessFunction.Invoke(parent.DNA);

                m_parents[i] = parent;
            }
        }

        /// <summary>
        /// Linear scan for the highest fitness, where ties keep the earliest parent. An empty
        /// population throws here.
        /// </summary>
        public Individual Fittest
        {
            get
            {
                var fittest = m_parents[0];
                foreach (var parent in m_parents)
                {
                    if (parent.Fitness > fittest.Fitness)
                        fittest = parent;
                }
                return fittest;
            }
        }

        /// <summary>
        /// percentage is the share to drop. With 20 parents and 0.1, size = 18. When size is 1 or
        /// less, the parents stay unchanged.
        /// </summary>
        public void NaturalSelection(double percentage, bool randomize)
        {
            var size = Convert.ToInt32(m_parents.Length * (1.0 - percentage));

            if (size <= 1)
                return;

            // The first Length/9 parents, using integer division, survive alongside all non-null
            // children. For example, 20 parents contribute 2. If this pool holds fewer than size
            // members, the population shrinks to the pool count.
            var all = m_parents
                .Take(m_parents.Length / 9) // add one ninth from parents
                .Concat(m_children.Where(child => child != null)) // then add all children
                .ToArray();

            // Orders by fitness from highest to lowest, so Take(size) keeps the best.
            Array.Sort(all, (x, y) => (x.Fitness == y.Fitness) ? 0 : ((x.Fitness < y.Fitness) ? 1 : -1));

            m_parents = all
                    .Take(size)
                    .ToArray();

            // stop splits the elite block at the front from the rest before each part is shuffled.
            var stop = Convert.ToInt32(m_degreeOfElitism * m_parents.Length);

            if(randomize)
            {
                RandomizePopulation(0, stop);
                RandomizePopulation(stop, m_parents.Length);
            }            
        }

        /// <summary>
        /// Swaps each position from start to stop-2 with a random index from start to the end of
        /// the array, not only up to stop. As a result, later members can move into the first
        /// segment.
        /// </summary>
        private void RandomizePopulation(int start, int stop)
        {
            for (; start < stop - 1; start++)
            {
                var randomofrest = m_randomizer.Next(start, m_parents.Length);

                // Swap
                var tmp = m_parents[start];
                m_parents[start] = m_parents[randomofrest];
                m_parents[randomofrest] = tmp;
            }
        }

        public int PopulationCount => m_parents.Length;

        public void BreedMonogamously(int siblings)
        {
            // With 18 parents and a mating pool of 0.5, 9 is rounded down to 8, giving 4 couples.
            // Convert.ToInt32 rounds halves to even.
            var poolSize = Convert.ToInt32(PopulationCount * m_matingPool);

            // If odd, make it even so every parent has a partner
            if (poolSize % 2 != 0)
                --poolSize;

            // For example, 4 couples with 2 siblings each give 8 children. A pool of 0 leaves this
            // array empty.
            m_children = new Individual[(poolSize / 2) * siblings];
            int i = 0;

            for (int n = 0; n < poolSize; n += 2) // parents are in sorted order; so in that way we successively breed most fit with increasingly *less fit* parents
            {
                // Couples are neighbours in the current order: 0 with 1, 2 with 3, and so on.
                Individual dad = m_parents[n + 1];
                Individual mom = m_parents[n];
                Marriage couple = new(mom, dad);

                for (int w = 0; w < siblings; w++)
                {
                    // Each read of RandomShare is a new draw, so the blend weight and the mutation
                    // scale below are independent.
                    Individual baby = couple.Breed(RandomShare);

                    var child_norm = baby.DNA.Norm();
                    // Distance to the parent divided by the product of the child's norm and the
                    // parent's norm. The smaller of the two ratios, scaled by a further draw,
                    // becomes the mutation share.
                    var mom_heterogeneity = (baby.DNA - mom.DNA).Norm() / (child_norm * mom.DNA.Norm());
                    var dad_heterogeneity = (baby.DNA - dad.DNA).Norm() / (child_norm * dad.DNA.Norm());

                    // Will always be between 0 and 1 
                    baby.Mutate(Math.Min(dad_heterogeneity, mom_heterogeneity) * RandomShare);
                    baby.Fitness = m_fitnessFunction.Invoke(baby.DNA);
                    m_children[i++] = baby;
                }
 
            }
        }

        /// <summary>
        /// Parents are drawn with replacement, so a child can come from one parent with itself and
        /// equal it.
        /// </summary>
        public void BreedRandomly(int offspringCount)
        {
            m_children = new Individual[offspringCount];
            for (int i = 0; i < offspringCount; ++i)
            {
                var dad_index = m_randomizer.Next(0, m_parents.Length);

                var mom_index = m_randomizer.Next(0, m_parents.Length);

                Individual dad = m_parents[dad_index];
                Individual mom = m_parents[mom_index];
                Marriage couple = new(mom, dad);

                var baby = couple.Breed(0.5);

                var child_norm = baby.DNA.Norm();
                var mom_heterogeneity = (baby.DNA - mom.DNA).Norm() / (child_norm * mom.DNA.Norm());
                var dad_heterogeneity = (baby.DNA - dad.DNA).Norm() / (child_norm * dad.DNA.Norm());

                // Will always be between 0 and 1 
                baby.Mutate(Math.Min(dad_heterogeneity, mom_heterogeneity));
                baby.Fitness = m_fitnessFunction.Invoke(baby.DNA);

                // A child whose fitness is NaN leaves its slot null, and NaturalSelection skips
                // it.
                if(!double.IsNaN(baby.Fitness))
                    m_children[i] = baby;                
            }
        }

        /// <summary>
        /// Breeds every unordered pair of parents, including each parent with itself, as an
        /// unmutated midpoint. That gives P(P+1)/2 children, for example 6 children for 3 parents.
        /// </summary>
        public void CultivateExhaustively()
        {
            m_children = new Individual[PopulationCount * (PopulationCount + 1) / 2];
            for (int n = 0; n < PopulationCount; n++) // parents are in sorted order; so in that way we successively breed most fit with increasingly *less fit* parents
            {
                Individual dad = m_parents[n];
                for (int w = n; w < PopulationCount; w++)
                {
                    Marriage couple = new(m_parents[w], dad);
                    var baby = couple.Breed(0.5);
                    // For P = 3 the slots run 0,1,2 for n = 0, then 3,4 for n = 1, then 5 for n =
                    // 2.
                    baby.Fitness = m_fitnessFunction.Invoke(baby.DNA);
                    // Triangular index: rows before n contribute PopulationCount*n - n(n-1)/2
                    // entries, then offset w - n.
                    m_children[PopulationCount * n - n * (n - 1) / 2 + (w - n)] = baby;
                }
            }
        }

        /// <summary>
        /// Each generation keeps about 90% of the current count and shuffles the order, which
        /// changes the pairs in the next breeding round. For example, 20 parents shrink to 18, then
        /// 16, then 14.
        /// </summary>
        public void StartMonogamousEvolution(int generations, int siblings = 2)
        {
            for (int i = 0; i < generations && PopulationCount > 1; i++)
            {
                BreedMonogamously(siblings);
                NaturalSelection(0.1, true);
                if (PopulationCount <= 1)
                    break;
            }
        }

        /// <summary>
        /// Same loop as above, but selection does not shuffle, so the parents stay sorted by
        /// fitness from highest down.
        /// </summary>
        public void StartRandomEvolution(int generations, int kidsPerGeneration)
        {
            for (int i = 0; i < generations && PopulationCount > 1; i++)
            {
                BreedRandomly(kidsPerGeneration);
                NaturalSelection(0.1, false);
                if (PopulationCount <= 1)
                    break;
            }
        }

        public int Size { get; }

        /// <summary>
        /// Returns a new uniform value in [0,1) on every read.
        /// </summary>
        public double RandomShare => m_randomizer.NextDouble();
    }
}
