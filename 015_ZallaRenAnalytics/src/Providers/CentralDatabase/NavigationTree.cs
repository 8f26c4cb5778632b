/*
 * A navigation tree for the central-database provider with prefix 'mb'. It creates each child node
 * by resolving a NavigationTreeNodeBase registered under 'CentralDatabaseSeriesProvider' plus the
 * child's element name.
 */
using ZallaRen.Browse.TreeModel;
using ZallaRen.Communication;
using ZallaRen.Communication.Download;
using Unity;

namespace ZallaRen.Analytics.Providers.CentralDatabase
{
    public class NavigationTree : NavigationTreeBase
    {
        private readonly IResolver m_resolver;

        public NavigationTree(IResolver resolver)
        {
            m_resolver = resolver;
        }

        public override string ProviderPrefix => "mb";

        protected override NavigationTreeNodeBase CreateChildNode(string name)
        {
            return m_resolver.Resolve<NavigationTreeNodeBase>("CentralDatabaseSeriesProvider" + name);
        }
    }
}
