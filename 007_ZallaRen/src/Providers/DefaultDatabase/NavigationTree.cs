using ZallaRen.Browse.TreeModel;

namespace ZallaRen.Providers.DefaultDatabase
{
    /// <summary>
    /// A navigation tree of the database, as the server gives it: each top-level Node element
    /// becomes a node of the default series provider.
    /// </summary>
    public sealed class NavigationTree : NavigationTreeBase
    {
        private readonly IResolver m_resolver;

        public NavigationTree(IResolver resolver)
        {
            m_resolver = resolver;
        }

        public override string ProviderPrefix => DefaultSeriesProvider.Prefix;

        protected override NavigationTreeNodeBase CreateChildNode(string name) => m_resolver.Resolve<NavigationTreeNode>();
    }
}
