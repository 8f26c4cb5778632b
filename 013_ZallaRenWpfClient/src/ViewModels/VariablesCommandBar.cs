namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A chart whose document variables the variables command bar shows.
    /// </summary>
    public interface IVariableChart
    {
    }

    /// <summary>
    /// The command bar of a chart's document variables; the list of variables is edited there only
    /// when <see cref="AllowEditList"/> is set.
    /// </summary>
    public sealed class VariablesCommandBar : PresentationCommandBar
    {
        private IVariableChart m_properties;
        private bool m_allowEditList;

        public override string Description => "Variables";

        public IVariableChart Properties
        {
            get => m_properties;
            set => UpdateProperty(ref m_properties, value);
        }

        public bool AllowEditList
        {
            get => m_allowEditList;
            set => UpdateProperty(ref m_allowEditList, value);
        }
    }
}
