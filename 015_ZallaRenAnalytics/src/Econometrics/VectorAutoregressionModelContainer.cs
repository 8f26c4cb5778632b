/*
 * Collects candidate VAR models one at a time, keeping either the models themselves or only their
 * comparison criteria, and tracks as best the model with the lowest ComparisonCriteria. With
 * stability checking on, a candidate becomes best only if the largest modulus of its eigenvalues
 * is at most 1. Validate can redo that choice over the stored models. Fix freezes the container,
 * sorts the stored models and takes a quantile slice of them, and Add throws once Fix has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZallaRen.Numerical;

namespace ZallaRen.Analytics.Econometrics
{
    public class VectorAutoregressionModelContainer
    {
        /// <summary>
        /// When true, whole models go to m_models and InformationCriteria stays empty; when false,
        /// only the criteria are recorded, so Where, Validate and Fix see no models.
        /// </summary>
        private readonly bool m_keepEverything;
        private readonly bool m_checkStability;
        private IList<IVectorAutoregressionModel> m_models;
        /// <summary>
        /// Set by Fix, after which Add refuses input.
        /// </summary>
        private bool m_finalized;

        public VectorAutoregressionModelContainer(bool checkStability, bool keepEverything = false, double quantile = 0)
        {
            m_checkStability = checkStability;
            m_keepEverything = keepEverything;
            Quantile = quantile;
            m_models = new List<IVectorAutoregressionModel>();
            InformationCriteria = new List<double>();
        }

        public IVectorAutoregressionModel BestModel { get; private set; }

        public IList<double> InformationCriteria { get; }

        public int Count { get; private set; }

        public double Quantile { get; }

        public IEnumerable<IVectorAutoregressionModel> QuantileSelection { get; private set; }

        public double QuantileCount { get; private set; }

        public void Add(IVectorAutoregressionModel model)
        {
            if (m_finalized)
            {
                throw new InvalidOperationException("The object is finalized");
            }

            Count++;

            if (m_keepEverything)
            {
                m_models.Add(model);
            }
            else
            {
                InformationCriteria.Add(model.ComparisonCriteria);
            }

            // A candidate that is not better than the current best is never eigen-checked, and an
            // unstable better candidate leaves the previous best in place, which may still be
            // null.
            if (BestModel == null || model.ComparisonCriteria < BestModel.ComparisonCriteria)
            {
                if (m_checkStability)
                {
                    model.ComputeEigenvalues();
                    // Here a maximum modulus of exactly 1 still passes.
                    if (model.EigenvalueModuli.Max() <= 1)
                    {
                        BestModel = model;
                    }
                }
                else
                {
                    BestModel = model;
                }
            }
        }

        public void Validate(CancellationToken cancellationToken)
        {
            if (m_checkStability && m_keepEverything)
            {
                // Rebuilt from the stored models; it stays null if no model passes. Without
                // keepEverything nothing is stored, and Add has already kept only a stable model.
                BestModel = null;
                foreach (var model in m_models.OrderBy(x => x.ComparisonCriteria))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    model.ComputeEigenvalues();
                    // Unlike Add, this test is strict, so a model whose largest modulus is exactly
                    // 1 is rejected here.
                    if (model.EigenvalueModuli.Max() < 1)
                    {
                        BestModel = model;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Select list of models according to specific criterion (predicate).
        /// </summary>
        /// <param name="func">Predicate to select candidates</param>
        /// <returns>Models matching criterion</returns>
        public IEnumerable<IVectorAutoregressionModel> Where(Func<IVectorAutoregressionModel, bool> func)
        {
            // Filters m_models lazily, and m_models only holds models when keepEverything is set.
            return m_models.Where(func);
        }

        public void Fix()
        {
            m_finalized = true;
            // Descending order puts the models with the largest ComparisonCriteria first.
            m_models = m_models.OrderByDescending(x => x.ComparisonCriteria).ToList();
            QuantileCount = m_models.Count * (1.0 - Quantile);
            // Convert.ToInt32 rounds to nearest with ties to even: 10 models with Quantile 0.25
            // give QuantileCount 7.5, so the first 8 sorted models are selected; Quantile 0
            // selects all of them.
            QuantileSelection = m_models.Take(Convert.ToInt32(QuantileCount));
        }
    }
}
