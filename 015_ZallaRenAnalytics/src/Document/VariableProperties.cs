/*
 * Holds the document's variables in a nested items container and a lookup built from them on
 * request; the lookup is a presentation property, so PropertyChangeListener does not watch it.
 */
namespace ZallaRen.Analytics.Document
{
    using ZallaRen.Utilities;
    using System.Collections.Generic;
    using System.Linq;

    public class VariableProperties : PropertyChangedBase
    {
        private NestedItems<DocumentVariable> m_variables;

        private IReadOnlyDictionary<string, DocumentVariable> m_variableLookup;

        public VariableProperties()
        {
            this.m_variables = new NestedItems<DocumentVariable>();
        }

        [ManuscriptNestedProperty]
        public NestedItems<DocumentVariable> Variables
        {
            get => this.m_variables;
            set => this.UpdateProperty(ref this.m_variables, value);
        }

        [PresentationProperty]
        public IReadOnlyDictionary<string, DocumentVariable> VariableLookup
        {
            get => this.m_variableLookup;
            set => this.UpdateProperty(ref this.m_variableLookup, value);
        }

        /// <summary>
        /// The lookup is replaced only when this is called, not when Variables or its items change;
        /// keys take the form Variable\ followed by the variable's ChannelId.
        /// </summary>
        public void UpdateLookup()
        {
            this.VariableLookup = this.Variables.Items
                .Where(v => string.IsNullOrEmpty(v["Name"]))
                .ToDictionaryLastIfKeyDuplicate(v => $@"Variable\{v.ChannelId}");
        }
    }
}
