/*
 * Keeps the lowest-AICc model among those passed to Try and can record each one in Models. The
 * flag set at construction decides whether a model with Theta values above a small positive
 * threshold may become Best.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace ZallaRen.Numerical;

public class ARIMAModelContainer
{
    private readonly bool m_allowComplexRoots;
    private readonly bool m_saveModels;

    public ARIMAModelContainer(bool allowComplexRoots, bool saveModels, ARIMAModel initialModel = null)
    {
        Best = initialModel;
        m_saveModels = saveModels;
        m_allowComplexRoots = allowComplexRoots;
    }

    public List<ARIMAModel> Models { get; } = new();
    public ARIMAModel Best { get; private set; }

    public int AllowedModelsTested { get; private set; }
    public int TotalModelsTested { get; private set; }


    public void Try(ARIMAModel model)
    {
        // An empty Best takes the first model and returns early, so that model is neither added to
        // Models nor counted in TotalModelsTested.
        if (Best == null)
        {
            Best = model;
            return;
        }

        if (model.Estimator.AICc < Best.Estimator.AICc)
        {
            if (m_allowComplexRoots || !model.Estimator.Theta.Any(x => x > 0.0000001))
                Best = model;
        }

        if (m_saveModels)
            Models.Add(model);

        TotalModelsTested++;
    }
}
