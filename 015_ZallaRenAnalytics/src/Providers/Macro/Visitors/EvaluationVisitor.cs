/*
 * Runs a parsed macro function by walking its parse tree, with each visit method evaluating one
 * node kind into a MacroInstance wrapped in a Task. Operator, property, call and list-creation
 * nodes are not looked up by name here: the member to invoke comes from the ResolvedCalls map in
 * the annotations, and declared types from VariableTypes, both keyed by parse node. Variables live
 * in a chain of scopes, with a root scope holding the arguments and one more scope per visited
 * block. A return statement stores its value in a field, which VisitChildren checks before each
 * child so it can stop early, and VisitFunctionDeclaration hands that value back as the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Common;
using ZallaRen.Common.Entities.Macro;
using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Providers.Macro.Visitors
{
    /// <summary>
    /// Each child task is awaited before the next one starts, so sub-expressions run in source
    /// order: left operand before right, and receiver before arguments. The constructor takes one
    /// call's arguments and target instance, and the stored return value is never cleared, so an
    /// instance serves a single evaluation.
    /// </summary>
    internal sealed class EvaluationVisitor
        : MacroLanguageBaseVisitor<Task<MacroInstance>>
    {
        /// <summary>
        /// Results of an earlier pass over the same parse tree: VariableTypes holds declared types
        /// and type references, and ResolvedCalls holds the member to invoke for operators,
        /// properties, calls and list creation.
        /// </summary>
        private readonly ModuleAnnotations m_annotations;
        /// <summary>
        /// Innermost scope; CreateScope and PopScope move it along the chain, and every variable
        /// lookup starts here.
        /// </summary>
        private Scope m_currentScope;
        /// <summary>
        /// Set by a return statement and never cleared; while it is non-null, ShouldVisitNextChild
        /// stops every further sibling visit.
        /// </summary>
        private MacroInstance m_returnValue;

        public EvaluationVisitor(
            ModuleAnnotations annotations,
            IMacroExecutionContext context,
            MacroInstance instance,
            IEnumerable<(string name, MacroInstance instance)> arguments)
        {
            m_annotations = annotations;
            Context = context;
            Instance = instance;

            // m_currentScope is still null here, so this builds the root scope, which has no
            // enclosing scope and holds the arguments.
            CreateScope();

            // Each argument's type is taken from its own instance, so a null instance gives a null
            // type, and a later null assignment then yields a plain null. A repeated name
            // overwrites the earlier entry.
            arguments.ForEach(v => m_currentScope.DefineVariable(v.name, v.instance?.InstanceType, v.instance));
        }

        /// <summary>
        /// Passed as the first argument to every resolved member's Invoke.
        /// </summary>
        private IMacroExecutionContext Context { get; }

        /// <summary>
        /// Receiver for plain function calls and list creation, which have no receiver expression
        /// of their own.
        /// </summary>
        private MacroInstance Instance { get; }

        public override async Task<MacroInstance> VisitFunctionDeclaration(
            MacroLanguageParser.FunctionDeclarationContext context)
        {
            // Body statements run until a return statement sets m_returnValue; a body that never
            // returns gives null.
            await context
                .functionBody()
                .Accept(this)
                .ConfigureAwait(false);

            return m_returnValue;
        }

        public override async Task<MacroInstance> VisitErrorStatement(
            MacroLanguageParser.ErrorStatementContext context)
        {
            // The message is the string form of the evaluated expression, and the exception
            // unwinds through enclosing blocks, whose finally clauses pop their scopes.
            throw new MacroException(
                (await context
                    .expression()
                    .Accept(this) /* throw error */
                    .ConfigureAwait(false))
                    .ToString());
        }

        public override async Task<MacroInstance> VisitBlock(
            MacroLanguageParser.BlockContext context)
        {
            // Declarations inside the block go into this new scope and vanish when it is popped,
            // while assignments to outer names still reach enclosing scopes through the chain.
            CreateScope();

            try
            {
                return await base.VisitBlock(context)
                    .ConfigureAwait(false);
            }
            finally
            {
                // Runs on exceptions too, so m_currentScope always returns to the scope that was
                // current before the block.
                PopScope();
            }
        }

        public override async Task<MacroInstance> VisitIfStatement(
            MacroLanguageParser.IfStatementContext context)
        {
            // The condition must be a boolean instance; any other instance type makes this cast
            // throw InvalidCastException.
            var condition = (DotNetInstance<bool>)await context
                .expression()
                .Accept(this)
                .ConfigureAwait(false);

            // A boolean without a value is an error here rather than being read as false.
            if (!condition.HasValue)
            {
                throw new MacroException("No value.");
            }

            var statements = context.statement();

            // statement(0) is the then-branch and a second statement, if present, is the
            // else-branch, so an if without else does nothing on false.
            if (condition.Value)
            {
                await statements[0].Accept(this).ConfigureAwait(false) /* if */;
            }
            else if (statements.Length > 1)
            {
                await context.statement(1).Accept(this).ConfigureAwait(false) /* else */;
            }

            // Statements yield null; only a return statement supplies a result, through
            // m_returnValue.
            return null;
        }

        public override async Task<MacroInstance> VisitDeclaration(
            [Antlr4.Runtime.Misc.NotNull] MacroLanguageParser.DeclarationContext context)
        {
            // The declared type comes from the annotations rather than from the value, and is
            // stored with it so a later null assignment can use its NullInstance.
            var type = m_annotations.VariableTypes[context];

            MacroInstance instance = null;
            
            var valueContext = context.expression();

            // There are three forms: an initializer is evaluated, the null keyword takes the
            // type's null instance, and a bare declaration stores a plain null reference.
            if (valueContext != null)
            {
                instance = await valueContext
                    .Accept(this)
                    .ConfigureAwait(false);
            }
            else if (context.NULL() != null)
            {
                instance = type.NullInstance;
            }

            var identifier = context.IDENTIFIER().GetText();

            // Defines the variable in the innermost scope only, shadowing any outer variable of
            // the same name; declaring a name twice in one scope replaces the earlier value and
            // type.
            m_currentScope.DefineVariable(identifier, type, instance);
            
            return null;
        }

        public override async Task<MacroInstance> VisitPropertyAssignment(
            MacroLanguageParser.PropertyAssignmentContext context)
        {
            var expressions = context.expression();

            // Both the target and the value are evaluated before the member is looked up, so their
            // side effects happen even when the property is not found.
            var left = await expressions[0].Accept(this).ConfigureAwait(false);
            var right = await expressions[1].Accept(this).ConfigureAwait(false);

            var name = context.IDENTIFIER().GetText();

            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                // When the property takes a list and the value is a single item of that list's
                // item type, the item is converted with ToList before the call.
                if (member.ParameterList[0] is ListType list && list.ItemType.Equals(right.InstanceType))
                {
                    right = right.ToList();
                }

                // A TypeInstance target names a type rather than an object, so the member is
                // invoked with a null receiver.
                return await member
                    .Invoke(Context, left is TypeInstance ? null : left, right)
                    .ConfigureAwait(false);
            }

            throw new InvalidOperationException($"Property {name} not found.");
        }
        
        public override async Task<MacroInstance> VisitVariableAssignment(
            MacroLanguageParser.VariableAssignmentContext context)
        {
            var name = context.IDENTIFIER().GetText();
            
            var valueContext = context.expression();
            
            MacroInstance instance = null;
            
            if (valueContext != null)
            {
                instance = await valueContext
                    .Accept(this)
                    .ConfigureAwait(false);
            }
            else if (context.NULL() != null)
            {
                // The type is found by walking the scope chain, so assigning null to an outer
                // variable uses that variable's declared type.
                if (false == m_currentScope.TryGetVariableType(name, out var type))
                {
                    throw new InvalidOperationException($"Variable not defined");
                }

                // For a variable with a null type, such as an argument passed as null, the
                // assigned value is a plain null reference.
                instance = type?.NullInstance;
            }
            
            // Only the innermost scope on the chain that defines the name receives the value.
            m_currentScope.AssignVariable(name, instance);

            return null;
        }

        public override async Task<MacroInstance> VisitUnaryOperation(
            MacroLanguageParser.UnaryOperationContext context)
        {
            var instance = await context
                .expression()
                .Accept(this)
                .ConfigureAwait(false);

            // The operand has already been evaluated, so a missing resolution is reported only
            // after its side effects.
            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                return await member
                    .Invoke(Context, instance)
                    .ConfigureAwait(false);
            }

            throw new InvalidOperationException($"Operator {context.op.Text} not found.");
        }

        public override async Task<MacroInstance> VisitExistsOperation(
            MacroLanguageParser.ExistsOperationContext context)
        {
            var left = await context.expression().Accept(this).ConfigureAwait(false);

            // This is not resolved through the annotations: the result is true exactly when the
            // operand has a value, and it always has a value itself.
            return new DotNetInstance<bool>(
                MacroType.Boolean,
                left.HasValue);
        }

        public override async Task<MacroInstance> VisitBinaryOperation(
            MacroLanguageParser.BinaryOperationContext context)
        {
            // Unlike the other operations, resolution is checked first, so an unresolved operator
            // throws before either operand is evaluated.
            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                var expressions = context.expression();

                var left = await expressions[0].Accept(this).ConfigureAwait(false);

                // Boolean left operands allow skipping the right operand entirely: a valueless
                // boolean is returned for any operator, `false && f()` returns the left false
                // without calling f, and `true || f()` returns the left true.
                if (Equals(left.InstanceType, MacroType.Boolean) &&
                    left is IInstance<bool> l)
                {
                    // determine if a short circuit is possible for special cases.
                    if (!left.HasValue)
                    {
                        // cannot perform comparison;
                        return left;
                    }

                    if (context.op.Text == "||" && l.Value)
                    {
                        return left;
                    }

                    if (context.op.Text == "&&" && !l.Value)
                    {
                        return left;
                    }
                }

                // Reached for non-boolean operands, for `true && x`, for `false || x`, and for
                // other operators on booleans that have a value; the resolved member then combines
                // both results.
                var right = await expressions[1].Accept(this).ConfigureAwait(false);
                
                return await member
                    .Invoke(Context, left, right)
                    .ConfigureAwait(false);
            }

            throw new InvalidOperationException($"Operator {context.op.Text} not found.");
        }

        public override Task<MacroInstance> VisitStringLiteral(
            MacroLanguageParser.StringLiteralContext context)
        {
            // GetText includes the delimiting quotes, which UnescapeStringLiteral strips.
            var str = context.STRING_LITERAL().GetText();
            str = UnescapeStringLiteral(str);
            return Task.FromResult((MacroInstance)new DotNetInstance<string>(MacroType.String, str));
        }

        /// <summary>
        /// Treats the first and last characters as delimiters and decodes only backslash-quote and
        /// backslash-backslash; any other backslash drops itself and the character after it. For
        /// example, the token "a\"b\\c\n" becomes a"b\c. Input shorter than two characters gives an
        /// empty string.
        /// </summary>
        public static string UnescapeStringLiteral(string value)
        {
            // Sized to the token length, which is an upper bound because each output character
            // comes from at least one input character.
            var builder = StringBuilderCache.GetOrCreate(value.Length);

            for (int i = 1; i < value.Length - 1; ++i)
            {
                char ch = value[i];

                if (ch == '\\')
                {
                    // Moves past the backslash so that the escaped character is consumed here and
                    // not read again by the loop.
                    i++;

                    if (i < value.Length)
                    {
                        switch (value[i])
                        {
                            case '"':
                                builder.Append('"');
                                break;
                            case '\\':
                                builder.Append('\\');
                                break;
                        }
                    }
                }
                else
                {
                    builder.Append(ch);
                }
            }

            return StringBuilderCache.GetStringAndReturn(builder);
        }

        public override Task<MacroInstance> VisitIntegerLiteral(
            MacroLanguageParser.IntegerLiteralContext context)
        {
            // Invariant culture keeps separators independent of the machine's culture;
            // NumberStyles.Number allows signs, a decimal point and thousands separators, and
            // values outside the Int32 range throw OverflowException.
            int value = Int32.Parse(context.GetText(), NumberStyles.Number, CultureInfo.InvariantCulture);
            return Task.FromResult((MacroInstance)new DotNetInstance<int>(MacroType.Integer, value));
        }

        public override Task<MacroInstance> VisitDoubleLiteral(
            MacroLanguageParser.DoubleLiteralContext context)
        {
            // NumberStyles.Number does not include exponents, so text such as 1e5 throws
            // FormatException here.
            double value = Double.Parse(context.GetText(), NumberStyles.Number, CultureInfo.InvariantCulture);
            return Task.FromResult((MacroInstance)new DotNetInstance<double>(MacroType.Double, value));
        }

        public override Task<MacroInstance> VisitBooleanLiteral(
            MacroLanguageParser.BooleanLiteralContext context)
        {
            // Only the exact text "true" is true; any other literal text reads as false.
            bool value = context.GetText() == "true";
            return Task.FromResult((MacroInstance)new DotNetInstance<bool>(MacroType.Boolean, value));
        }

        public override Task<MacroInstance> VisitAccess(
            MacroLanguageParser.AccessContext context)
        {
            var name = context.IDENTIFIER().GetText();
            
            // A name marked in the annotations as a type reference becomes a TypeInstance. This is
            // checked before variables, so it wins over a variable of the same name. Member access
            // and calls treat a TypeInstance as having no receiver.
            if (m_annotations.VariableTypes.TryGetValue(context, out var type) && type is MacroTypeType typeType)
            {
                return Task.FromResult((MacroInstance)new TypeInstance(typeType));
            }
            
            // Finds the innermost definition along the scope chain; a variable defined without a
            // value is found with a null instance rather than throwing.
            if (m_currentScope.TryGetVariable(name, out var instance))
            {
                return Task.FromResult(instance);
            }
            
            throw new InvalidOperationException($"{name} is not defined.");
        }
        
        public override async Task<MacroInstance> VisitCall(
            MacroLanguageParser.CallContext context)
        {
            // The name is used only in the error message; the member itself comes from the
            // annotations.
            var name = context.builtinType()?.GetText() ?? context.IDENTIFIER().GetText();
            
            var argumentListContext = context.argumentList();
            
            var arguments = new List<MacroInstance>();

            if (argumentListContext != null)
            {
                // Arguments are evaluated left to right; an argument without an expression adds no
                // entry, so the arguments after it move down one position.
                foreach (var argument in argumentListContext.argument())
                {
                    var expressionContext = argument.expression();

                    if (expressionContext != null)
                    {
                        arguments.Add(await expressionContext
                            .Accept(this)
                            .ConfigureAwait(false));
                    }
                }
            }
            
            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                // Plain calls are invoked on the visitor's Instance.
                return await member.Invoke(Context, Instance, arguments).ConfigureAwait(false);
            }
            
            throw new InvalidOperationException($"Function {name} not found.");
        }

        public override async Task<MacroInstance> VisitListCreate(
            MacroLanguageParser.ListCreateContext context)
        {
            var argumentListContext = context.argumentList();
            
            var arguments = new List<MacroInstance>();

            if (argumentListContext != null)
            {
                foreach (var argument in argumentListContext.argument())
                {
                    var expressionContext = argument.expression();

                    if (expressionContext != null)
                    {
                        arguments.Add(await expressionContext
                            .Accept(this)
                            .ConfigureAwait(false));
                    }
                }
            }
            
            // Argument handling is the same as for calls; the resolved member receives the
            // evaluated items in order.
            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                return await member.Invoke(Context, Instance, arguments).ConfigureAwait(false);
            }
            
            throw new InvalidOperationException("List create not resolved.");
        }
        
        public override async Task<MacroInstance> VisitMemberAccess(
            MacroLanguageParser.MemberAccessContext context)
        {
            var instance = await context
                .expression()
                .Accept(this)
                .ConfigureAwait(false);

            // For a string-literal name this is the raw token text with its quotes, as no
            // unescaping is done; it is used only for nested-type lookup and the error message.
            var name = context.IDENTIFIER()?.GetText() ?? context.STRING_LITERAL()?.GetText();

            var isType = false;
            
            MacroType type;
            
            // For a type reference, the receiver passed on is null and the referenced type is used
            // for nested-type lookup.
            if (instance is TypeInstance typeInstance)
            {
                type = typeInstance.ReferencedType;
                isType = true;
            }
            else
            {
                type = instance.InstanceType;
            }

            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                return await member
                    .Invoke(Context, isType ? null : instance)
                    .ConfigureAwait(false);
            }
            
            // Without a resolved member, a type reference may name a nested type, which gives a
            // new TypeInstance, so A.B.C walks nested types one level per access.
            if (isType)
            {
                if (type.TryGetType(name, out var childType))
                {
                    return new TypeInstance(new MacroTypeType(childType));
                }
            }

            throw new InvalidOperationException($"Property {name} not found.");
        }

        public override async Task<MacroInstance> VisitMemberCall(
            MacroLanguageParser.MemberCallContext context)
        {
            var name = context.IDENTIFIER().GetText();

            // The receiver is evaluated before the arguments; name serves only the error message.
            var instance = await context
                .expression()
                .Accept(this)
                .ConfigureAwait(false);
            
            var argumentListContext = context.argumentList();
            
            var arguments = new List<MacroInstance>();

            if (argumentListContext != null)
            {
                foreach (var argument in argumentListContext.argument())
                {
                    var expressionContext = argument.expression();

                    if (expressionContext != null)
                    {
                        arguments.Add(await expressionContext
                            .Accept(this)
                            .ConfigureAwait(false));
                    }
                }
            }
            
            if (m_annotations.ResolvedCalls.TryGetValue(context, out var member))
            {
                // As with property assignment, a TypeInstance receiver is passed as null.
                return await member
                    .Invoke(Context, instance is TypeInstance ? null : instance, arguments)
                    .ConfigureAwait(false);
            }
            
            throw new InvalidOperationException($"Function {name} not found.");
        }

        public override async Task<MacroInstance> VisitReturnStatement(
            MacroLanguageParser.ReturnStatementContext context)
        {
            // The stored value ends further visits in every enclosing block and in the function
            // body, since VisitChildren consults ShouldVisitNextChild before each child.
            m_returnValue = await context.expression().Accept(this).ConfigureAwait(false);
            return null;
        }

        /// <summary>
        /// currentResult is ignored; the only test is whether a return has already stored a value.
        /// </summary>
        protected override bool ShouldVisitNextChild(Antlr4.Runtime.Tree.IRuleNode node, Task<MacroInstance> currentResult)
        {
            return m_returnValue == null;
        }

        /// <summary>
        /// Replaces the base loop, which starts each child without awaiting it, so that statements
        /// finish in order and a return is seen before the next child starts.
        /// </summary>
        public override async Task<MacroInstance> VisitChildren(Antlr4.Runtime.Tree.IRuleNode node)
        {
            Task<MacroInstance> result = DefaultResult;
            int childCount = node.ChildCount;
            MacroInstance returnResult = null;
            for (int i = 0; i < childCount && ShouldVisitNextChild(node, result); i++)
            {
                // Terminal tokens return DefaultResult, a null task for this visitor, hence the
                // null check before awaiting.
                Task<MacroInstance> nextResult = node.GetChild(i)!.Accept(this);
                if (nextResult != null)
                {
                    // The node's result is the last awaited child result, so for children ( expr )
                    // the result is expr's value, because the token tasks are null.
                    returnResult = await nextResult.ConfigureAwait(false);
                }
                // result only feeds ShouldVisitNextChild, which ignores it.
                result = AggregateResult(result, nextResult);
            }

            return returnResult;
        }

        private void CreateScope()
        {
            // The new scope links to the current one, so lookups fall through to outer scopes.
            m_currentScope = new Scope(m_currentScope);
        }

        private void PopScope()
        {
            // Must be paired with CreateScope; VisitBlock does this in a finally.
            m_currentScope = m_currentScope.EnclosingScope;
        }

        /// <summary>
        /// Holds one level of variables; lookups start here and follow EnclosingScope outward.
        /// </summary>
        private sealed class Scope
            : Scope<Scope>
        {
            /// <summary>
            /// Declared type per name, kept apart from the value because a variable may hold null
            /// while a null assignment still needs its type.
            /// </summary>
            private readonly Dictionary<string, MacroType> m_types = new Dictionary<string, MacroType>();
            
            private readonly Dictionary<string, MacroInstance> m_values = new Dictionary<string, MacroInstance>();

            public Scope(Scope enclosingScope)
                : base(enclosingScope)
            {
            }

            public void DefineVariable(string name, MacroType type, MacroInstance value)
            {
                // Both maps are written together, so each defined name has an entry in both, even
                // when the value or type is null.
                m_values[name] = value;
                m_types[name] = type;
            }

            public void AssignVariable(string name, MacroInstance value)
            {
                // The walk stops at the first match, and an undefined name is silently
                // ignored.
                for (var scope = this; scope != null; scope = scope.EnclosingScope)
                {
                    if (scope.m_values.ContainsKey(name))
                    {
                        scope.m_values[name] = value;
                        return;
                    }
                }
            }

            /// <summary>
            /// A name defined with a null value still matches and stops the walk, so it shadows
            /// outer definitions.
            /// </summary>
            public bool TryGetVariable(string name, out MacroInstance instance)
            {
                for (var scope = this; scope != null; scope = scope.EnclosingScope)
                {
                    if (scope.m_values.TryGetValue(name, out instance))
                    {
                        return true;
                    }
                }

                instance = null;
                return false;
            }

            /// <summary>
            /// Walks the same chain as TryGetVariable; a found entry may hold a null type, which
            /// callers must allow for.
            /// </summary>
            internal bool TryGetVariableType(string name, out MacroType type)
            {
                for (var scope = this; scope != null; scope = scope.EnclosingScope)
                {
                    if (scope.m_types.TryGetValue(name, out type))
                    {
                        return true;
                    }
                }

                type = null;
                return false;
            }
        }
    }
}
