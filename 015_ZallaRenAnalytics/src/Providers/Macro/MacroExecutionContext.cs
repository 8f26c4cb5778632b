using ZallaRen.Browse.Actions;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro;

/// <summary>
/// ExecutionContext is a class that holds all the context which is needed
/// for Macro calls, like a call stack, or a compilation cache.
///
/// The context/stack only serves to detect call-loops
/// </summary>
public sealed class MacroExecutionContext : IMacroExecutionContext
{
    /// <summary>
    /// Holds the members of the current call chain; only its depth is checked here.
    /// </summary>
    private readonly Stack<MacroMember> m_callStack = new();
    private IDictionaryAttributeCollection? attributes;
    private EntityDefinitionCollection? entities;

    private readonly IDictionaryAttributeCollectionSource m_attributeSource;
    private readonly IEntityDefinitionCollectionSource m_entitySource;

    public MacroExecutionContext(
        IResolver resolver,
        IMacroTypeLoader typeLoader,
        IDictionaryAttributeCollectionSource attributeSource,
        IEntityDefinitionCollectionSource entitySource
        )
    {
        Resolver = resolver;
        TypeLoader = typeLoader;
        m_attributeSource = attributeSource;
        m_entitySource = entitySource;
    }

    /// <summary>
    /// Initializes the MacroExecutionContext before use. Is required to be executed before any other methods are called.
    /// </summary>
    /// <param name="calculationContext">An optional CalculationContext.</param>
    /// <param name="cachePreference">Specified if the data should be reloaded from Vermillion or cached data is allowed.</param>
    /// <param name="versionStart">Safe attribute reloading. If null, it will be reloaded.</param>
    public async Task Initialize(CalculationContext? calculationContext, CachePreference cachePreference, int? versionStart = null)
    {
        CalculationContext = calculationContext;
        CachePreference = cachePreference;
        VersionStart = versionStart;

        // Attributes are awaited before entities; both must be set, or their getters throw "Not
        // initialized".
        var attrCollections = await m_attributeSource.AttributeCollectionAsync.ConfigureAwait(false);
        Attributes = attrCollections;

        // load entity definitions (need to wait)
        var entityCollection = await m_entitySource.EntityDefinitionCollectionAsync.ConfigureAwait(false);
        Entities = entityCollection;
    }

    public IResolver Resolver { get; }
    public CalculationContext? CalculationContext { get; private set; }
    public IMacroTypeLoader TypeLoader { get; }
    public CachePreference CachePreference { get; private set; }
    public int? VersionStart { get; private set; }

    /// <summary>
    /// Does not reload per call. It is manually reloaded when testing
    /// </summary>
    public IDictionaryAttributeCollection Attributes
    {
        // Null until Initialize has completed, so any read before that throws.
        get => attributes ?? throw new InvalidOperationException("Not initialized");
        private set => attributes = value;
    }

    /// <summary>
    /// Does not reload per call. It is manually reloaded when testing
    /// </summary>
    public EntityDefinitionCollection Entities
    {
        // Null until Initialize has completed, so any read before that throws.
        get => entities ?? throw new InvalidOperationException("Not initialized");
        private set => entities = value;
    }

    /// <summary>
    /// Unwinds <see cref="MacroExecutionContext"/> by popping a call off the stack.
    /// </summary>
    public void PopCall()
    {
        // Calls must pair with PushCall; popping an empty stack throws InvalidOperationException
        // from Stack.
        m_callStack.Pop();
    }

    /// <summary>
    /// Adds to call stack counter. This relates to a single time-series calculation
    /// </summary>
    /// <param name="member"></param>
    public void PushCall(MacroMember member)
    {
        // The check runs before the push, so the stack can hold 51 members: at Count 50 a push
        // still succeeds and only the next one throws.
        if (m_callStack.Count > 50)
            throw new InvalidOperationException("Call depth exceeded 50.");

        m_callStack.Push(member);
    }
}
