/*
 * Base for nested scopes, where each scope keeps a link to its enclosing scope.
 */
namespace ZallaRen.Analytics.Providers.Macro.Visitors;

public abstract class Scope<T> where T : Scope<T>
{
    protected Scope(T enclosingScope)
    {
        this.EnclosingScope = enclosingScope;
    }

    public T EnclosingScope { get; }
}
