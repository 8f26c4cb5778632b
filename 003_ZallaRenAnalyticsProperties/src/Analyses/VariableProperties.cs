/*
 * Holds a document's variables as nested items, plus a derived lookup keyed by a "Variable\"
 * prefix and the channel id. Both properties raise change notifications through UpdateProperty.
 * Setting Variables does not rebuild the lookup, so UpdateLookup has to be called after the
 * variables change.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

#endregion

namespace ZallaRen.AnalyticsProperties.Analyses
{
    public partial class VariableProperties : PropertyChangedBase, IGeneratedApplyProperties<VariableProperties>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Properties
        [ManuscriptNestedProperty]
        public NestedItems<DocumentVariable> Variables { get => m_variables; set => UpdateProperty(ref m_variables, value); }

        private IReadOnlyDictionary<string, DocumentVariable> m_variableLookup;
        [PresentationProperty]
        public IReadOnlyDictionary<string, DocumentVariable> VariableLookup { get => m_variableLookup; set => UpdateProperty(ref m_variableLookup, value); }
        #endregion

        #region Model Methods
        
        public void UpdateLookup()
        {
            // Keys join the prefix and the channel id, so channel id abc becomes Variable\abc.
            // When two kept variables share a channel id, the later one in Items wins and no
            // exception is thrown.
            VariableLookup = Variables.Items.Where(v => string.IsNullOrEmpty(v["Name"])).ToDictionaryLastIfKeyDuplicate(v => "Variable\\" + v.ChannelId);
        }
        #endregion


        #region Private Instance Members
        private NestedItems<DocumentVariable> m_variables = new NestedItems<DocumentVariable>();        
        #endregion
    }

    
}
