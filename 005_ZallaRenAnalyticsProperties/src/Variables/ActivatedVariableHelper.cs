/*
 * Keeps a chart's activated-variable list in step with the current variable lookup. Each variable
 * is matched by channel id to an existing entry, or gets a new disabled entry appended. Entries
 * that match no variable are then removed. SaveAllProperties is set whenever an entry is added or
 * removed.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public static class ActivatedVariableHelper
    {
        public static void Configure(IChartPresentation properties, IReadOnlyDictionary<string, DocumentVariable> variableLookup)
        {
            var active = new List<ActivatableVariable>();
            foreach (var variable in variableLookup.Values)
            {
                var id = variable.ChannelId;
                // Matching is by ChannelId only, and the found entry is re-pointed at the current
                // variable object.
                var existing = properties.ActivatedVariableIds.Items.FirstOrDefault(a => a.Id == id);
                if (existing != null)
                {
                    active.Add(existing);
                    existing.Variable = variable;
                }
                else
                {
                    // Index takes the list count before the add, so with 3 entries the new one
                    // gets Index 3, the next free position.
                    var localActivated = new ActivatableVariable {Id = id, Variable = variable, Enabled = false, Index = properties.ActivatedVariableIds.Items.Count};
                    properties.ActivatedVariableIds.Items.Add(localActivated);
                    active.Add(localActivated);
                    properties.SaveAllProperties = true;
                }
            }

            properties.VariableLookup=variableLookup;

            var oldCount = properties.ActivatedVariableIds.Items.Count;
            // ToList materialises the lazy Except result before Items is modified.
            properties.ActivatedVariableIds.Items.RemoveAll(properties.ActivatedVariableIds.Items.Except(active).ToList());
            // Comparing counts detects any removal, so the properties are flagged for saving.
            if (oldCount != properties.ActivatedVariableIds.Items.Count)
            {
                properties.SaveAllProperties = true;
            }
            
        }
    }
    
}
