/*
 * Tracks a chain of nested type loads as a linked list of contexts, each pointing to its parent,
 * so that a type name already present anywhere along the chain can be reported as a circular
 * dependency.
 */
#nullable enable

namespace ZallaRen.Analytics.Providers.Macro;

public sealed class LoaderContext
{
    public LoaderContext(LoaderContext? parent, string typeName)
    {
        Parent = parent;
        TypeName = typeName;
    }

    public bool IsInContext(string typeName)
    {
        // We check with TypeName != null
        if (TypeName != null && typeName == TypeName)
        {
            return true;
        }

        // Recurses toward the root, so every ancestor is checked and the cost grows with the
        // chain's depth.
        return Parent != null && Parent.IsInContext(typeName);
    }

    public void CheckCircularDependency(string typeName)
    {
        if (IsInContext(typeName))
            throw new CircularReferenceException($"There is a circular dependency: {GetDocumentCallPath()} -> {typeName}");
    }

    public string GetDocumentCallPath()
    {
        // Builds the path root first: for root A, child B and grandchild C, calling this on C
        // gives "A -> B -> C".
        return Parent == null
            ? TypeName!
            : $"{Parent.GetDocumentCallPath()} -> {TypeName}";
    }

    public LoaderContext? Parent { get; }

    public string TypeName { get; }
}
