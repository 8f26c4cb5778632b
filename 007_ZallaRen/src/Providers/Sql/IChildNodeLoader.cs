/*
 * Declares how a navigation tree node loads its child nodes and its entities, each paired with a
 * Has flag, with the parent given as an IChildNodeLoaderContext.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common.Entities;
using ZallaRen.Communication.Download;

namespace ZallaRen.Providers.Sql
{
  public interface IChildNodeLoader
  {
    /// <summary>
    /// Only this call takes a request context and a cancellation token; LoadEntities receives the
    /// parent context alone.
    /// </summary>
    Task<IReadOnlyCollection<INavigationTreeNode>> LoadChildren(IChildNodeLoaderContext parent, WebRequestContext requestContext, CancellationToken cancellationToken);

    bool HasChildren
    {
      get;
    }

    Task<IEnumerable<IEntity>> LoadEntities(IChildNodeLoaderContext parent);

    bool HasEntities
    {
      get;
    }

    IChildNodeLoader CollapseToOutput(IEnumerable<string> parentIds);
  }
}
