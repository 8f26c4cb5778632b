/*
 * Walks a parsed macro-language tree and records its declarations in a shared ModuleAnnotations.
 * Import declarations load external types through the type loader and register them in ModuleTable
 * under an alias or their last name segment. Function declarations are registered in
 * FunctionTable, keyed by name and argument types. Type references go through VisitFullType, which
 * dispatches to the built-in or defined-type visits, and defined types are looked up in
 * ModuleTable. Children are awaited one after another, so a lookup only sees imports registered
 * earlier in the tree. Problems go to the error listener and the walk continues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Common.AntlrHelpers;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Providers.Macro.Visitors
{
    [CLSCompliant(false)]
    public class DeclarationsVisitor : MacroLanguageBaseVisitor<Task<MacroType>>
    {
        private readonly LoaderContext m_loaderContext;
        private readonly IMacroTypeLoader m_typeLoader;
        private readonly IErrorListener<ErrorData> m_errorListener;
        /// <summary>
        /// Shared with the caller and filled in by this visitor. ModuleTable and FunctionTable are
        /// both read and written during the walk.
        /// </summary>
        private readonly ModuleAnnotations m_annotations;
        /// <summary>
        /// Passed unchanged to every TryLoadType call made for an import.
        /// </summary>
        private readonly Communication.CachePreference m_cachePreference;

        public DeclarationsVisitor(
            LoaderContext loaderContext,
            IMacroTypeLoader typeLoader,
            IErrorListener<ErrorData> errorListener,
            ModuleAnnotations annotations,
            Communication.CachePreference cachePreference)
        {
            m_loaderContext = loaderContext;
            m_typeLoader = typeLoader;
            m_errorListener = errorListener;
            m_annotations = annotations;
            m_cachePreference = cachePreference;
        }

        public override async Task<MacroType> VisitImportDeclaration(
            MacroLanguageParser.ImportDeclarationContext context)
        {
            // An import without a store is ignored entirely, and no error is reported.
            string store = context.store()?.GetText();

            if (store == null)
            {
                return null;
            }

            // These identifiers form a prefix shared by every item. For example, a root of [a, b]
            // and an item [C] give the name [a, b, C] and the key "C" unless an alias is given.
            var root = context.IDENTIFIER().Select(i => i.GetText()).ToList();

            foreach (var item in context.importItem())
            {
                var name = root.Concat(item.IDENTIFIER().Select(i => i.GetText()))
                    .ToList();

                var aliasNode = item.alias()?.IDENTIFIER();

                var alias = aliasNode?.GetText();
                var key = alias ?? name.LastOrDefault();

                // The key can only be null when there is no alias and both the root and the item
                // have no identifiers.
                if (key == null)
                {
                    continue;
                }

                // Keys that match built-in type keywords are rejected so that a module name cannot
                // shadow a primitive type.
                switch (key)
                {
                    case "bool":
                    case "int":
                    case "double":
                    case "string":
                    case "date":
                    case "datetime":
                        // The error points at the alias token when there is one, otherwise at the
                        // item's last identifier.
                        m_errorListener.ReportError(new ErrorData(
                            "Invalid alias, must not collide built-in type keywords.",
                            aliasNode?.Symbol ?? item.IDENTIFIER().Last().Symbol));
                        continue;
                    default:
                        break;
                }


                // The first import under a key wins, and any later import with the same key is
                // reported and skipped.
                if (m_annotations.ModuleTable.ContainsKey(key))
                {
                    m_errorListener.ReportError(new ErrorData(
                        "Duplicate import.",
                        aliasNode?.Symbol ?? item.IDENTIFIER().Last().Symbol));
                    continue;
                }

                MacroType macroType;
                try
                {
                    macroType = await 
                        m_typeLoader.TryLoadType(
                            m_loaderContext, 
                            store, 
                            name,
                            m_cachePreference).ConfigureAwait(false);

                    // A null result means the loader found no such type, which is reported as not
                    // found rather than as a load failure.
                    if (macroType == null)
                    {
                        m_errorListener.ReportError(new ErrorData(
                            item.Start.Line,
                            item.Start.Column,
                            $"Type {store}.{string.Join(".", name)} not found.",
                            item.Start,
                            item.Stop));

                        continue;
                    }
                }
                catch (Exception e)
                {
                    m_errorListener.ReportError(new ErrorData(
                        item.Start.Line,
                        item.Start.Column,
                        $"Type {store}.{string.Join(".", name)} failed to load.",
                        item.Start,
                        item.Stop,
                        e));

                    continue;
                }

                // Reached only when the type loaded successfully and the key is valid and unused.
                this.m_annotations.ModuleTable[key] = macroType;
            }

            // The declaration has no type value of its own; its effect is the ModuleTable entries
            // added above.
            return null;
        }

        public override async Task<MacroType> VisitFunctionDeclaration(
            MacroLanguageParser.FunctionDeclarationContext context)
        {
            // The return type is resolved before the name is checked, so errors in the type are
            // still reported when the name is missing. It is null when no type is written.
            var returnType = context.fullType() == null ? null : 
                await context.fullType().Accept(this).ConfigureAwait(false);
            string name;
            if ((name = context.name?.Text) == null)
            {
                return null;
            }

            // Function names may not collide with built-in type keywords, mirroring the rule for
            // import keys.
            switch (name)
            {
                case "bool":
                case "int":
                case "double":
                case "string":
                case "date":
                case "datetime":
                    m_errorListener.ReportError(new ErrorData(
                        "Invalid function name, must not collide built-in type keywords.",
                        context.name));
                    return null;
                default:
                    break;
            }

            var argumentTypes = new List<MacroType>();
            var argumentNames = new List<string>();

            var parameterList = context.parameterList();
            if (parameterList != null)
            {
                // Parameters without an identifier are skipped silently. Types and names are
                // appended together, so the two lists stay index-aligned.
                foreach (var (argContext, argName) in 
                    parameterList.parameter()
                        .Select(p => (p, p.IDENTIFIER()?.GetText())))
                {
                    if (argName == null)
                    {
                        continue;
                    }

                    // The type can be null if resolution failed and an error was reported; it is
                    // still added so the lists stay aligned.
                    var arg = await argContext.fullType().Accept(this)
                        .ConfigureAwait(false);

                    argumentTypes.Add(arg);
                    argumentNames.Add(argName);
                }
            }

            // Because the key includes the argument types, overloads that differ in argument types
            // can coexist.
            var signature = new FunctionSignature(name, argumentTypes);

            // The duplicate check comes first, then the check for a clash with an import key.
            // Either one blocks registration.
            if (this.m_annotations.FunctionTable.ContainsKey(signature))
            {
                m_errorListener.ReportError(new ErrorData("Duplicate function.", context.name));
            }
            else if (this.m_annotations.ModuleTable.ContainsKey(name))
            {
                m_errorListener.ReportError(new ErrorData("Name collision with imported type.", context.name));
            }
            else
            {
                // The parse context is stored with the function.
                this.m_annotations.FunctionTable[signature] = new MacroFunction(
                    this.m_annotations,
                    name,
                    returnType,
                    argumentTypes,
                    argumentNames,
                    context);
            }

            return null;
        }
        
        public override async Task<MacroType> VisitFullType(
            MacroLanguageParser.FullTypeContext context)
        {
            var primary = await context.type().Accept(this).ConfigureAwait(false);
            // A list specifier wraps the resolved element type. The element type is wrapped even
            // when it is null.
            if (context.listSpecifier() != null)
            {
                return new ListType(primary);
            }

            return primary;
        }

        public override Task<MacroType> VisitBuiltinType(
            MacroLanguageParser.BuiltinTypeContext context)
        {
            // The first child token's type decides which built-in MacroType is returned.
            var typeToken = context.GetChild<ITerminalNode>(0);
            switch (typeToken.Symbol.Type)
            {
                case 13:
                    return Task.FromResult<MacroType>(MacroType.Boolean);
                case 16:
                    return Task.FromResult<MacroType>(MacroType.Integer);
                case 17:
                    return Task.FromResult<MacroType>(MacroType.Double);
                case 19:
                    return Task.FromResult<MacroType>(MacroType.Date);
                case 20:
                    return Task.FromResult<MacroType>(MacroType.DateTime);
                case 18:
                    return Task.FromResult<MacroType>(MacroType.String);
                // Any other token type is reported and yields a null type.
                default:
                    m_errorListener.ReportError(new ErrorData("Unknown type.", typeToken.Symbol));
                    return CompletedNullTask;
            }
        }

        public override Task<MacroType> VisitDefinedType(MacroLanguageParser.DefinedTypeContext context)
        {
            MacroType type = null;
            // The first identifier must be an import key in ModuleTable, and each following one is
            // resolved as a nested type of the previous result. For example, A.B resolves A from
            // ModuleTable, then B inside A.
            foreach (var identifierToken in context.IDENTIFIER())
            {
                var identifier = identifierToken.Symbol.Text;

                if (type == null)
                {
                    if (!this.m_annotations.ModuleTable.TryGetValue(identifier, out type))
                    {
                        m_errorListener.ReportError(new ErrorData(
                            $"Unknown type or alias {identifier}.",
                            identifierToken.Symbol));
                        return CompletedNullTask;
                    }
                }
                else
                {
                    // The out argument overwrites type. On failure the walk stops here and returns
                    // null.
                    if (!type.TryGetType(identifier, out type))
                    {
                        m_errorListener.ReportError(new ErrorData(
                            $"Unknown nested type {identifier}.",
                            identifierToken.Symbol));
                        return CompletedNullTask;
                    }
                }
            }
            
            return Task.FromResult(type);
        }
        
        /// <summary>
        /// The base visitor uses this as the starting result, so unvisited or empty nodes produce a
        /// completed task with a null type.
        /// </summary>
        protected override Task<MacroType> DefaultResult => CompletedNullTask;
        
        /// <summary>
        /// A single completed task is shared by every null result, so no new task is created for
        /// each one.
        /// </summary>
        private static readonly Task<MacroType> CompletedNullTask = Task.FromResult<MacroType>(null);

        /// <summary>
        /// Children are awaited strictly in order, so imports registered by one child are visible
        /// to later children that resolve types.
        /// </summary>
        public override async Task<MacroType> VisitChildren(IRuleNode node)
        {
            var result = this.DefaultResult;
            int n = node.ChildCount;
            MacroType latest = null;
            for (var i = 0; i < n && this.ShouldVisitNextChild(node, result); i++)
            {
                var child = node.GetChild(i);
                var childResult = child.Accept(this);

                // A child visit can return a null task; such a child is skipped, and the previous
                // value is kept.
                if (childResult != null)
                {
                    latest = await childResult.ConfigureAwait(false);
                }

                // The running result only feeds ShouldVisitNextChild and the next aggregation; it
                // is not what this method returns.
                result = this.AggregateResult(result, childResult);
            }

            // The method returns the awaited value of the last child whose task was not null, even
            // if that value is null.
            return latest;
        }
    }
}
