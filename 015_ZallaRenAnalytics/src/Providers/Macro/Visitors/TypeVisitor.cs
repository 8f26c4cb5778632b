/*
 * Type-checks a macro-language parse tree, walking it asynchronously and returning each
 * expression's static type, or null when the type is unknown or an error was already reported.
 * Errors go to the error listener and are never thrown, so checking continues past them. Storage
 * types of declarations go into VariableTypes and the member each call site resolves to goes into
 * ResolvedCalls, both keyed by parse node. A chain of Scope objects, pushed around function
 * bodies, blocks and if branches, tracks variable types, the expected return type and which
 * variables are definitely assigned. A scope must be pushed before parameters or declarations are
 * visited, because those dereference the current scope.
 */
#nullable enable
using System.Globalization;
using System.Numerics;
using System.Reflection;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Extensions;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Providers.Macro.Visitors;

/// <summary>
/// A visitor that does semantic type analysis on a syntax tree.
/// The resulting type information is stored in <see cref="ModuleAnnotations.VariableTypes"/>
/// and <see cref="ModuleAnnotations.ResolvedCalls"/>.
/// </summary>
#pragma warning disable CA1506
#pragma warning disable RS1024
[CLSCompliant(false)]
public class TypeVisitor : MacroLanguageBaseVisitor<Task<MacroType?>>
{
    /// <summary>
    /// One level of lexical scope. Every lookup walks outward through EnclosingScope, so a name
    /// defined or assigned in any outer level counts here too.
    /// </summary>
    private sealed class Scope : Scope<Scope>
    {
        /// <summary>
        /// Paired with m_hasReturnType so that a function declared without a return type (null)
        /// still stops the outward search instead of falling through to an outer function's type.
        /// </summary>
        private MacroType? m_returnType;
        private bool m_hasReturnType;
        /// <summary>
        /// A null value means the variable exists but its type could not be determined. The name
        /// still counts as defined.
        /// </summary>
        private readonly Dictionary<string, MacroType?> m_variables = new();
        /// <summary>
        /// Names assigned while this scope was current. These may belong to variables defined in
        /// outer scopes.
        /// </summary>
        private readonly HashSet<string> m_assignedVariables = new();

        public Scope(Scope? enclosingScope)
            : base(enclosingScope)
        {
        }

        public bool IsVariableDefined(string name)
        {
            for (var scope = this; scope != null; scope = scope.EnclosingScope)
            {
                if (scope.m_variables.ContainsKey(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the type from the innermost scope that defines the name. The type can be null
        /// even when the result is true.
        /// </summary>
        public bool TryGetVariable(string name, out MacroType? type)
        {
            for (var scope = this; scope != null; scope = scope.EnclosingScope)
            {
                if (scope.m_variables.TryGetValue(name, out type))
                {
                    return true;
                }
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Refuses a name defined in this scope or any enclosing one, so shadowing an outer
        /// variable is rejected the same way as a duplicate. The existing entry is left unchanged.
        /// </summary>
        public bool TryDefineVariable(string name, MacroType? type)
        {
            if (IsVariableDefined(name))
            {
                return false;
            }

            m_variables[name] = type;
            return true;
        }

        /// <summary>
        /// Only this level's set, without the enclosing scopes. The if-statement merge relies on
        /// that.
        /// </summary>
        public IEnumerable<string> AssignedVariables => m_assignedVariables;

        /// <summary>
        /// Does not check that the name is defined. Callers only mark names they have looked up or
        /// just defined.
        /// </summary>
        public void MarkVariableAssigned(string name) => m_assignedVariables.Add(name);

        public bool IsVariableAssigned(string name)
        {
            for (var scope = this; scope != null; scope = scope.EnclosingScope)
            {
                if (scope.m_assignedVariables.Contains(name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The getter returns the value from the innermost scope whose setter has run. It returns
        /// null both outside any function and inside a function with no return type.
        /// </summary>
        public MacroType? ReturnType
        {
            get
            {
                for (var scope = this; scope != null; scope = scope.EnclosingScope)
                {
                    if (scope.m_hasReturnType)
                    {
                        return scope.m_returnType;
                    }
                }

                return null;
            }
            set
            {
                m_returnType = value;
                m_hasReturnType = true;
            }
        }

        /// <summary>
        /// Merges a finished child scope's assignments into this one, keeping only names visible
        /// from here. Example: the child defined x and assigned x and y, while y lives here; only y
        /// is added, because x disappears with the child.
        /// </summary>
        public void PopScope(Scope scope)
        {
            foreach (var variable in scope.m_assignedVariables.Where(IsVariableDefined))
            {
                m_assignedVariables.Add(variable);
            }
        }
    }

    /// <summary>
    /// Shared output tables, also read for FunctionTable and ModuleTable lookups.
    /// </summary>
    private readonly ModuleAnnotations m_annotations;
    /// <summary>
    /// Null until the first PushScope. Every visit that touches a scope assumes one has been
    /// pushed.
    /// </summary>
    private Scope? m_currentScope;

    public TypeVisitor(IMacroExecutionContext context, IErrorListener<ErrorData> errorListener, ModuleAnnotations annotations)
    {
        m_annotations = annotations;
        Context = context;
        ErrorListener = errorListener;
    }

    private IMacroExecutionContext Context { get; }
    private IErrorListener<ErrorData> ErrorListener { get; }

    /// <summary>
    /// One cached completed task reused for every null result, so no new task is allocated each
    /// time.
    /// </summary>
    private static readonly Task<MacroType?> CompletedNullTask = Task.FromResult<MacroType?>(null);

    /// <summary>
    /// The return type is stored on the new scope before the body is visited, so return statements
    /// inside can check against it. PopScope(false) keeps assignments made in the body from marking
    /// outer variables as assigned.
    /// </summary>
    public override async Task<MacroType?> VisitFunctionDeclaration([NotNull] MacroLanguageParser.FunctionDeclarationContext context)
    {
        PushScope();
        try
        {
            var returnTypeContext = context.fullType();
            // Without a return type the scope still records null as set, so return statements
            // inside must not carry a value.
            m_currentScope!.ReturnType = returnTypeContext is not null ? await returnTypeContext.Accept(this).ConfigureAwait(false) : null;
            return await base.VisitFunctionDeclaration(context).ConfigureAwait(false);
        }
        finally
        {
            PopScope(false);
        }
    }

    /// <summary>
    /// Parameters are defined in the function's scope and marked assigned, because the caller
    /// always supplies them. On a duplicate name the first definition's type stays, but the name is
    /// still marked.
    /// </summary>
    public override async Task<MacroType?> VisitParameter(MacroLanguageParser.ParameterContext context)
    {
        var type = await context.fullType().Accept(this).ConfigureAwait(false);

        var parameterName = context.IDENTIFIER()?.GetText();
        if (parameterName is not null)
        {
            if (!m_currentScope!.TryDefineVariable(parameterName, type))
            {
                ErrorListener.ReportError(new ErrorData("Variable name is already used.", context.IDENTIFIER().Symbol));
            }
            m_currentScope.MarkVariableAssigned(parameterName);
        }

        return type;
    }

    /// <summary>
    /// Blocks propagate assignments, so assigning an outer variable inside a plain block counts as
    /// definite after the block.
    /// </summary>
    public override async Task<MacroType?> VisitBlock(MacroLanguageParser.BlockContext context)
    {
        PushScope();
        try
        {
            return await base.VisitBlock(context).ConfigureAwait(false);
        }
        finally
        {
            PopScope(true);
        }
    }

    /// <summary>
    /// Records the declared or inferred type for the node and defines the name in the current
    /// scope. The initializer is visited before the name is defined, so the initializer cannot see
    /// the variable being declared.
    /// </summary>
    public override async Task<MacroType?> VisitDeclaration(MacroLanguageParser.DeclarationContext context)
    {
        var name = context.IDENTIFIER()?.GetText();
        if (name is null)
        {
            return null;
        }

        var expression = context.expression();
        var expectedResultType = expression is not null ? await expression.Accept(this).ConfigureAwait(false) : null;
        MacroType? storageType;
        // For var, the initializer decides the type. If it is missing, null or failed, storageType
        // stays null. The variable is still marked assigned so later reads do not cause a second
        // error.
        if (context.VAR() is not null)
        {
            if (context.NULL() is not null)
            {
                ErrorListener.ReportError(new ErrorData("Implicitly typed variables cannot be initialized with null.", context.IDENTIFIER().Symbol));
            }
            else if (expression is null)
            {
                ErrorListener.ReportError(new ErrorData("Implicitly typed variables must be initialized.", context.IDENTIFIER().Symbol));
            }
            storageType = expectedResultType;
            m_currentScope!.MarkVariableAssigned(name);
        }
        else
        {
            // On a mismatch the declared type is kept, so later uses are checked against what the
            // author wrote.
            var type = await context.fullType().Accept(this).ConfigureAwait(false);
            if (expectedResultType is not null && type is not null && !type.IsAssignableFrom(expectedResultType))
            {
                ErrorListener.ReportError(new ErrorData("Cannot assign an expression with type " + expectedResultType + " to a variable with type " + type + ".", context.IDENTIFIER().Symbol));
            }
            storageType = type;
        }
        // Recorded before the collision checks, so the annotation exists even when the name is
        // rejected.
        m_annotations.VariableTypes[context] = storageType;
        // Only the first matching collision is reported: duplicate variable, then function name
        // (any overload), then imported type.
        if (!m_currentScope!.TryDefineVariable(name, storageType))
        {
            ErrorListener.ReportError(new ErrorData("Variable name is already used.", context.IDENTIFIER().Symbol));
        } 
        else if (m_annotations.FunctionTable.Keys.Any(k => k.Name == name))
        {
            ErrorListener.ReportError(new ErrorData("Name collision with function name.", context.IDENTIFIER().Symbol));
        }
        else if (m_annotations.ModuleTable.ContainsKey(name))
        {
            ErrorListener.ReportError(new ErrorData("Name collision with imported type.", context.IDENTIFIER().Symbol));
        }
        // An explicitly typed declaration with no initializer stays unassigned, so a read before
        // assignment is reported in VisitAccess.
        if (expression is not null || context.NULL() is not null)
        {
            m_currentScope.MarkVariableAssigned(name);
        }

        return null;
    }

    /// <summary>
    /// A null ReturnType is treated as "no value expected". That holds both outside a function and
    /// inside one without a return type.
    /// </summary>
    public override async Task<MacroType?> VisitReturnStatement(MacroLanguageParser.ReturnStatementContext context)
    {
        var returnType = m_currentScope!.ReturnType;
        var expression = context.expression();
        if (returnType is null)
        {
            if (expression is not null)
            {
                ErrorListener.ReportError(new ErrorData("Since the function does not have a return type the return statement must not be followed by an expression.", context.RETURN().Symbol));
            }
        }
        else
        {
            if (expression is null)
            {
                ErrorListener.ReportError(new ErrorData("Return value is missing.", context.RETURN().Symbol));
            }
            else
            {
                var resultType = await expression.Accept(this).ConfigureAwait(false);
                // A null result type means the expression already reported its own error, so no
                // mismatch is added.
                if (resultType is not null && !returnType.IsAssignableFrom(resultType))
                {
                    ErrorListener.ReportError(new ErrorData(expression.Start.Line, expression.Start.Column, "The value of type " + resultType + " does not match the return type " + returnType + ".", expression.Start, expression.Stop));
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Checks the condition and the branches, and works out which variables are definitely assigned
    /// after the statement.
    /// </summary>
    public override async Task<MacroType?> VisitIfStatement(MacroLanguageParser.IfStatementContext context)
    {
        var condition = context.expression();
        if (condition is null)
        {
            return null;
        }

        var result = await condition.Accept(this).ConfigureAwait(false);
        // The condition must equal Boolean exactly; assignability is not enough here.
        if (result is not null && !Equals(result, MacroType.Boolean))
        {
            ErrorListener.ReportError(new ErrorData(condition.Start.Line, condition.Start.Column, "Must be a boolean expression", condition.Start, condition.Stop));
        }
        var statements = context.statement();
        // With both branches present, each runs in its own scope. Only variables assigned in both
        // branches and defined outside them become assigned afterwards. Example: then assigns a
        // and b, else assigns b and c, so only b is marked.
        if (statements.Length == 2)
        {
            HashSet<string>? definitelyAssigned = null;
            foreach (var statement in statements)
            {
                PushScope();
                try
                {
                    await statement.Accept(this).ConfigureAwait(false);
                    if (definitelyAssigned == null)
                    {
                        // The branch scope's set also holds assignments propagated up from nested
                        // blocks. The EnclosingScope filter drops names declared inside the
                        // branch.
                        definitelyAssigned = m_currentScope!.AssignedVariables.Where(m_currentScope.EnclosingScope!.IsVariableDefined).ToHashSet();
                    }
                    else
                    {
                        definitelyAssigned.IntersectWith(m_currentScope!.AssignedVariables.Where(m_currentScope.EnclosingScope!.IsVariableDefined));
                    }
                }
                finally
                {
                    PopScope(false);
                }
            }
            foreach (var assignment in definitelyAssigned!)
            {
                m_currentScope!.MarkVariableAssigned(assignment);
            }
        }
        else if (statements is { Length: 1 })
        {
            PushScope();
            try
            {
                await statements[0].Accept(this).ConfigureAwait(false);
            }
            finally
            {
                PopScope(false);
            }
        }

        return null;
    }

    /// <summary>
    /// Resolves a property setter and records it as the call at this node. A left side that names a
    /// type wraps it in MacroTypeType, which switches to static property lookup.
    /// </summary>
    public override async Task<MacroType?> VisitPropertyAssignment(MacroLanguageParser.PropertyAssignmentContext context)
    {
        var expressions = context.expression();

        var leftType = await expressions[0].Accept(this).ConfigureAwait(false);                
        if (leftType is null)
        {
            return null;
        }

        var isStatic = false;
        if (leftType is MacroTypeType typeType)
        {
            leftType = typeType.ReferencedType;
            isStatic = true;
        }

        var name = context.IDENTIFIER().GetText();
        var (getter, setter) = await leftType.TryGetProperty(Context, isStatic, name).ConfigureAwait(false);
        // A missing getter is reported as "not found". TryGetProperty's getter is also the source
        // of the property type used below.
        if (getter is null)
        {
            ErrorListener.ReportError(new ErrorData("Property " + name + " not found on type " + leftType + ".", context.IDENTIFIER().Symbol));
            return null;
        }

        if (setter is null)
        {
            ErrorListener.ReportError(new ErrorData("Property " + name + " is read-only.", context.IDENTIFIER().Symbol));
            return null;
        }

        // The value type is only checked when a value expression is present. A null literal skips
        // the check and goes straight to the setter.
        if (context.NULL() is null && expressions.Length > 1)
        {
            var typeName = await expressions[1].Accept(this).ConfigureAwait(false);
            if (typeName is not null && !getter.ReturnType.IsAssignableFrom(typeName))
            {
                // Assigning one item whose type equals a list property's item type is accepted and
                // resolved to the same setter.
                if (getter.ReturnType is ListType listType && Equals(listType.ItemType, typeName))
                {
                    CreateCall(context, name, leftType.IsInterface, setter, setter.ParameterList, null, null);
                    return null;
                }

                ErrorListener.ReportError(new ErrorData("Cannot assign value of type " + typeName + " to property of type " + getter.ReturnType + ".", context.IDENTIFIER().Symbol));
                return null;
            }
        }
        CreateCall(context, name, leftType.IsInterface, setter, setter.ParameterList, null, null);
        return null;
    }

    /// <summary>
    /// Checks an assignment to a named variable. Assigning to a module name gets its own message
    /// instead of "not defined".
    /// </summary>
    public override async Task<MacroType?> VisitVariableAssignment(MacroLanguageParser.VariableAssignmentContext context)
    {
        var name = context.IDENTIFIER()?.GetText();
        if (name is null)
        {
            return null;
        }

        if (!m_currentScope!.TryGetVariable(name, out var variableType))
        {
            if (m_annotations.ModuleTable.ContainsKey(name))
            {
                ErrorListener.ReportError(new ErrorData("Type name or alias not valid at this point.", context.IDENTIFIER().Symbol));
                return null;
            }
            ErrorListener.ReportError(new ErrorData("Variable not defined.", context.IDENTIFIER().Symbol));
            return null;
        }
        // Marked before the value is checked, so a type mismatch still counts as an assignment for
        // definite-assignment purposes.
        m_currentScope.MarkVariableAssigned(name);
        if (context.NULL() is null)
        {
            var expression = context.expression();
            if (expression is null)
            {
                return null;
            }

            var resultType = await expression.Accept(this).ConfigureAwait(false);

            // Blocks assigning a bare type name, such as a module reference, as a value.
            if (!CheckStaticTypeMemberAccess(resultType, context.expression().Start))
            {
                return null;
            }

            if (variableType is not null && resultType is not null && !variableType.IsAssignableFrom(resultType))
            {
                ErrorListener.ReportError(new ErrorData("Cannot assign value of type " + resultType + " to variable of type " + variableType + ".", context.IDENTIFIER().Symbol));
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Resolves a name in order: variable, then builtin type, then module. A variable therefore
    /// wins over a type with the same text. Only the two type cases write VariableTypes.
    /// </summary>
    public override async Task<MacroType?> VisitAccess(MacroLanguageParser.AccessContext context)
    {
        var type = context.builtinType()?.GetText() ?? context.IDENTIFIER().GetText();
        if (m_currentScope!.TryGetVariable(type, out var leaf))
        {
            // Reading a variable with no definite assignment is reported, but its type is still
            // returned so checking continues.
            if (!m_currentScope.IsVariableAssigned(type))
            {
                ErrorListener.ReportError(new ErrorData("Variable has not been assigned.", context.IDENTIFIER().Symbol));
            }

            return leaf;
        }

        if (context.builtinType() is { } builtinContext)
        {
            var result = await builtinContext.Accept(this).ConfigureAwait(false);
            m_annotations.VariableTypes[context] = result;
            return result;
        }
        if (m_annotations.ModuleTable.TryGetValue(type, out var module))
        {
            // Module references come back wrapped in MacroTypeType. Member access and calls unwrap
            // this to do static lookups; value positions reject it.
            var typeTypeType = new MacroTypeType(module);
            m_annotations.VariableTypes[context] = typeTypeType;
            return typeTypeType;
        }

        ErrorListener.ReportError(new ErrorData(type + " is not defined.", context.IDENTIFIER().Symbol));
        return null;
    }

    /// <summary>
    /// The member is named by an identifier or by a string literal, unescaped the same way as at
    /// evaluation. A property getter is tried first and is recorded as a zero-argument call.
    /// </summary>
    public override async Task<MacroType?> VisitMemberAccess(MacroLanguageParser.MemberAccessContext context)
    {
        var type = await context.expression().Accept(this).ConfigureAwait(false);
        if (type is null)
        {
            return null;
        }
        var nameNode = context.IDENTIFIER();
        var (name, node) = nameNode is not null ? (nameNode.GetText(), nameNode) : (EvaluationVisitor.UnescapeStringLiteral(context.STRING_LITERAL()!.GetText()), context.STRING_LITERAL()!);
        var isStatic = false;
        if (type is MacroTypeType typeType)
        {
            type = typeType.ReferencedType;
            isStatic = true;
        }
        var getter = (await type.TryGetProperty(Context, isStatic, name).ConfigureAwait(false)).Item1;
        if (getter is not null)
        {
            return CreateCall(context, name, type.IsInterface, getter, Array.Empty<MacroType>(), null, null);
        }

        // Nested types are only looked up on static access. The result is wrapped again so chains
        // like A.B.C can keep resolving.
        if (isStatic && type.TryGetType(name, out var nested))
        {
            return new MacroTypeType(nested);
        }

        ErrorListener.ReportError(new ErrorData("Property " + name + " not found on type " + type + ".", node.Symbol));
        return null;
    }

    /// <summary>
    /// Arguments are sliced first. If any argument type is null the call is given up without a
    /// further report.
    /// </summary>
    public override async Task<MacroType?> VisitCall(MacroLanguageParser.CallContext context)
    {
        var builtinType = context.builtinType();
        var name = builtinType?.GetText() ?? context.IDENTIFIER().GetText();
        var (all, argumentTypes, partialTypes, positions) = await Slice(context.argumentList()).ConfigureAwait(false);
        if (all.Any(t => t is null))
        {
            return null;
        }

        // Resolution order: builtin-type constructor, exact signature in FunctionTable, then the
        // first same-name, same-arity function whose parameters accept every argument, then a
        // module constructor. Constructors return the constructed type even when no matching
        // constructor was found.
        if (builtinType != null)
        {
            var type = await builtinType.Accept(this).ConfigureAwait(false);
            var constructor = await type!.TryGetConstructor(all).ConfigureAwait(false);
            if (constructor is null)
            {
                ErrorListener.ReportError(new ErrorData("Constructor " + name + "(" + string.Join(", ", all) + ") not found.", builtinType.Start));
            }
            else
            {
                CreateCall(context, name, false, constructor, argumentTypes, partialTypes, positions);
            }

            return type;
        }
        if (m_annotations.FunctionTable.TryGetValue(new FunctionSignature(name, all), out var function))
        {
            return CreateCall(context, name, false, function, argumentTypes, partialTypes, positions);
        }
        // The first match is taken in the table's enumeration order, so with several compatible
        // overloads the pick depends on that order.
        function = m_annotations.FunctionTable.Values.Where(f => f.Name == name && f.ParameterList.Count == all.Count).FirstOrDefault(f => f.ParameterList.ZipSafe(all, (p, a) => p is not null && p.IsAssignableFrom(a)).All(m => m));
        if (function != null)
        {
            return CreateCall(context, name, false, function, argumentTypes, partialTypes, positions);
        }
        if (m_annotations.ModuleTable.TryGetValue(name, out var module))
        {
            var constructor = await module.TryGetConstructor(all).ConfigureAwait(false);
            if (constructor is null)
            {
                ErrorListener.ReportError(new ErrorData("Constructor " + name + "(" + string.Join(", ", all) + ") not found.", context.IDENTIFIER().Symbol));
            }
            else
            {
                CreateCall(context, name, false, constructor, argumentTypes, partialTypes, positions);
            }

            return module;
        }

        ErrorListener.ReportError(new ErrorData("Function " + name + "(" + string.Join(", ", all) + ") not found.", context.IDENTIFIER().Symbol));
        return null;
    }

    /// <summary>
    /// The receiver and the arguments are both visited before any null check, so errors in either
    /// are reported.
    /// </summary>
    public override async Task<MacroType?> VisitMemberCall(MacroLanguageParser.MemberCallContext context)
    {
        var type = await context.expression().Accept(this).ConfigureAwait(false);
        var name = context.IDENTIFIER().GetText();
        var (all, argumentTypes, partialTypes, positions) = await Slice(context.argumentList()).ConfigureAwait(false);
        if (type is null)
        {
            return null;
        }

        if (all.Any(t => t is null))
        {
            return null;
        }

        var isStatic = false;
        if (type is MacroTypeType typeType)
        {
            type = typeType.ReferencedType;
            isStatic = true;
        }

        // For a static receiver, a function on the referenced type is tried first, then a
        // constructor taking the same arguments. In that case the result is the type itself.
        var function = await type.TryGetFunction(Context, isStatic, name, all!).ConfigureAwait(false);
        if (function is not null)
        {
            return CreateCall(context, name, type.IsInterface, function, argumentTypes, partialTypes, positions);
        }

        if (isStatic)
        {
            var constructor = await type.TryGetConstructor(all!).ConfigureAwait(false);
            if (constructor is not null)
            {
                CreateCall(context, name, false, constructor, argumentTypes, partialTypes, positions);
                return type;
            }
        }

        ErrorListener.ReportError(new ErrorData("Function " + type + "." + name + "(" + string.Join(", ", all) + ") not found.", context.IDENTIFIER().Symbol));
        return null;
    }

    /// <summary>
    /// Unary operators resolve to an instance function named by the operator text with no
    /// arguments.
    /// </summary>
    public override async Task<MacroType?> VisitUnaryOperation(MacroLanguageParser.UnaryOperationContext context)
    {
        var expression = context.expression();
        var type = await expression.Accept(this).ConfigureAwait(false);
        if (type is null)
        {
            return null;
        }
        if (!CheckStaticTypeMemberAccess(type, expression.Start))
        {
            return null;
        }

        var function = await type.TryGetFunction(Context, false, context.op.Text, Array.Empty<MacroType>()).ConfigureAwait(false);
        if (function is null)
        {
            ErrorListener.ReportError(new ErrorData("Operator " + context.op.Text + " not defined for type " + type, context.op));
            return null;
        }

        return CreateCall(context, context.op.Text, type.IsInterface, function, Array.Empty<MacroType>(), null, null);
    }

    /// <summary>
    /// The operand is visited only so its errors are reported. The result is always Boolean.
    /// </summary>
    public override async Task<MacroType?> VisitExistsOperation(MacroLanguageParser.ExistsOperationContext context)
    {
        await context.expression().Accept(this).ConfigureAwait(false);
        return MacroType.Boolean;
    }

    /// <summary>
    /// Operators dispatch on the left operand's type only, with the right operand's type as the
    /// single argument. Both sides are visited before any null check.
    /// </summary>
    public override async Task<MacroType?> VisitBinaryOperation(MacroLanguageParser.BinaryOperationContext context)
    {
        var expressions = context.expression();
        var left = await expressions[0].Accept(this).ConfigureAwait(false);
        var right = await expressions[1].Accept(this).ConfigureAwait(false);
        if (left is null || right is null)
        {
            return null;
        }
        var leftCheck = CheckStaticTypeMemberAccess(left, expressions[0].Start);
        var rightCheck = CheckStaticTypeMemberAccess(right, expressions[1].Start);
        if (!leftCheck || !rightCheck)
        {
            return null;
        }

        var argumentTypes = new List<MacroType?>(1) { right };
        var method = await left.TryGetFunction(Context, false, context.op.Text, argumentTypes).ConfigureAwait(false);
        if (method is null)
        {
            ErrorListener.ReportError(new ErrorData("Operator " + context.op.Text + right + " not defined for type " + left, context.op));
            return null;
        }

        return CreateCall(context, context.op.Text, left.IsInterface, method, argumentTypes, null, null);
    }

    /// <summary>
    /// Parentheses pass the inner type through, but a bare type name inside them is rejected.
    /// </summary>
    public override async Task<MacroType?> VisitNested(MacroLanguageParser.NestedContext context)
    {
        var type = await context.expression().Accept(this).ConfigureAwait(false);
        return CheckStaticTypeMemberAccess(type, context.expression().Start) ? type : null;
    }

    public override Task<MacroType?> VisitBooleanLiteral(MacroLanguageParser.BooleanLiteralContext context)
    {
        return Task.FromResult<MacroType?>(MacroType.Boolean);
    }

    public override Task<MacroType?> VisitStringLiteral(MacroLanguageParser.StringLiteralContext context)
    {
        return Task.FromResult<MacroType?>(MacroType.String);
    }

    /// <summary>
    /// NumberStyles.Number also allows signs, thousands separators and a decimal point. Values
    /// outside the int range, such as 2147483648, fail here. The literal is still typed Integer so
    /// checking continues.
    /// </summary>
    public override Task<MacroType?> VisitIntegerLiteral(MacroLanguageParser.IntegerLiteralContext context)
    {
        if (!int.TryParse(context.GetText(), NumberStyles.Number, CultureInfo.InvariantCulture, out _))
        {
            ErrorListener.ReportError(new ErrorData("Not a valid integer", context.INTEGER_LITERAL().Symbol));
        }
        return Task.FromResult<MacroType?>(MacroType.Integer);
    }

    /// <summary>
    /// As with integers, a parse failure is reported but the literal keeps its Double type.
    /// </summary>
    public override Task<MacroType?> VisitDoubleLiteral(MacroLanguageParser.DoubleLiteralContext context)
    {
        if (!double.TryParse(context.GetText(), NumberStyles.Number, CultureInfo.InvariantCulture, out _))
        {
            ErrorListener.ReportError(new ErrorData("Not a valid integer", context.DOUBLE_LITERAL().Symbol));
        }

        return Task.FromResult<MacroType?>(MacroType.Double);
    }

    /// <summary>
    /// A list specifier wraps the element type in ListType.
    /// </summary>
    public override async Task<MacroType?> VisitFullType(MacroLanguageParser.FullTypeContext context)
    {
        var type = await context.type().Accept(this).ConfigureAwait(false);
        return context.listSpecifier() is null ? type : new ListType(type);
    }

    /// <summary>
    /// Every item must be assignable to the element type. The first failure, or a placeholder
    /// argument, stops the check with null.
    /// </summary>
    public override async Task<MacroType?> VisitListCreate(MacroLanguageParser.ListCreateContext context)
    {
        var type = await context.type().Accept(this).ConfigureAwait(false);
        if (type is null)
        {
            return null;
        }

        var listType = new ListType(type);
        var argumentList = context.argumentList();
        var arguments = new List<MacroType?>();
        if (argumentList is not null)
        {
            foreach (var argument in argumentList.argument())
            {
                var expression = argument.expression();
                if (expression is null)
                {
                    ErrorListener.ReportError(new ErrorData("Partial application not supported in list constructor.", argument.Start));
                    return null;
                }
                var argumentType = await expression.Accept(this).ConfigureAwait(false);
                if (argumentType is null)
                {
                    return null;
                }

                if (!listType.ItemType.IsAssignableFrom(argumentType))
                {
                    ErrorListener.ReportError(new ErrorData("Cannot assign value of type " + argumentType + " to list of type " + listType.ItemType + ".", argument.Start));
                    return null;
                }

                arguments.Add(argumentType);
            }
        }

        // The recorded function builds a ListInstance directly from the evaluated arguments.
        // Example: a list of int with two integer expressions records two Integer argument types.
        m_annotations.ResolvedCalls[context] = new DotNetFunction("ListCreate", listType, arguments, (c, inst, args) => Task.FromResult<MacroInstance>(new ListInstance(listType, args.ToList())));
        return listType;
    }

    /// <summary>
    /// Maps the keyword token to a MacroType. Any other token is reported and yields null.
    /// </summary>
    public override Task<MacroType> VisitBuiltinType(MacroLanguageParser.BuiltinTypeContext context)
    {
        var terminalNode = context.GetChild<ITerminalNode>(0);

        switch (terminalNode.Symbol.Type)
        {
            case MacroLanguageParser.BOOL:
                return Task.FromResult(MacroType.Boolean);
            case MacroLanguageParser.INT:
                return Task.FromResult(MacroType.Integer);
            case MacroLanguageParser.DOUBLE:
                return Task.FromResult(MacroType.Double);
            case MacroLanguageParser.DATE:
                return Task.FromResult(MacroType.Date);
            case MacroLanguageParser.DATETIME:
                return Task.FromResult(MacroType.DateTime);
            case MacroLanguageParser.STRING:
                return Task.FromResult(MacroType.String);
            default:
                ErrorListener.ReportError(new ErrorData("Unknown type.", terminalNode.Symbol));
                return DefaultResult;
        }
    }

    /// <summary>
    /// Resolves a dotted type path: the first identifier comes from ModuleTable and each later one
    /// is a nested type of the previous. Example: A.B.C looks up A, then B in A, then C in B.
    /// </summary>
    public override Task<MacroType?> VisitDefinedType(MacroLanguageParser.DefinedTypeContext context)
    {
        var typeIdentifiers = context.IDENTIFIER();
        MacroType? expectedResultType = null;
        foreach (var identifier in typeIdentifiers)
        {
            var text = identifier.Symbol.Text;
            if (expectedResultType is null)
            {
                if (!m_annotations.ModuleTable.TryGetValue(text, out expectedResultType))
                {
                    ErrorListener.ReportError(new ErrorData("Unknown type or alias " + text + ".", identifier.Symbol));
                    return CompletedNullTask;
                }
            }
            else if (!expectedResultType.TryGetType(text, out expectedResultType))
            {
                ErrorListener.ReportError(new ErrorData("Unknown nested type " + text + ".", identifier.Symbol));
                return CompletedNullTask;
            }
        }

        return Task.FromResult(expectedResultType);
    }

    /// <summary>
    /// Reports and returns false when a type reference appears where a value is required.
    /// </summary>
    private bool CheckStaticTypeMemberAccess(MacroType? type, IToken symbol)
    {
        if (type is MacroTypeType)
        {
            ErrorListener.ReportError(new ErrorData("Type name or alias not valid at this point.", symbol));
            return false;
        }

        return true;
    }

    protected override Task<MacroType?> DefaultResult => CompletedNullTask;

    /// <summary>
    /// Awaits children one at a time in source order, so scope changes and errors follow the text.
    /// It returns the last child's type, so a node with one expression child yields that child's
    /// type.
    /// </summary>
    public override async Task<MacroType?> VisitChildren(IRuleNode node)
    {
        var result = DefaultResult;
        var n = node.ChildCount;
        MacroType? lastResult = null;
        for (var i = 0; i < n && ShouldVisitNextChild(node, result); ++i)
        {
            var nextResult = node.GetChild(i).Accept(this);
            if (nextResult is not null)
            {
                lastResult = await nextResult.ConfigureAwait(false);
            }
            result = AggregateResult(result, nextResult);
        }

        return lastResult;
    }

    /// <summary>
    /// New scopes always enclose the current one. PopScope restores it.
    /// </summary>
    private void PushScope() => m_currentScope = new(m_currentScope);

    /// <summary>
    /// With propagation, the child's assignments to outer variables are merged into the enclosing
    /// scope before it becomes current again.
    /// </summary>
    private void PopScope(bool propagateVariableAssignments)
    {
        if (propagateVariableAssignments)
        {
            m_currentScope!.EnclosingScope?.PopScope(m_currentScope);
        }
        m_currentScope = m_currentScope!.EnclosingScope;
    }

    /// <summary>
    /// Records in ResolvedCalls what evaluation should invoke at this node and returns the
    /// expression's type. There are three shapes: a partial application, an interface call resolved
    /// at run time, or the member itself.
    /// </summary>
    private MacroType? CreateCall(IRuleNode context, string name, bool isInterfaceCall, MacroMember member, IReadOnlyList<MacroType?> argumentTypes, List<MacroType?>? partialTypes, List<int>? positions)
    {
        if (partialTypes?.Count > 0)
        {
            // With placeholders, the call evaluates to a delegate over the placeholder types. When
            // the delegate is invoked, its arguments are merged with the ones supplied earlier.
            var delegateType = new DelegateType(member.ReturnType, partialTypes);
            MacroMember resolvedMember;
            if (isInterfaceCall)
            {
                resolvedMember = new DotNetFunction(name, member.ReturnType, argumentTypes, (c, inst, a) =>
                {
                    var type = inst.InstanceType;
                    return Task.FromResult<MacroInstance>(new DotNetInstance<MacroMember>(delegateType, new DotNetFunction(name, member.ReturnType, partialTypes, async (nestedContext, nestedInstance, nestedArguments) =>
                    {
                        // Earlier arguments and delegate arguments go back into their original
                        // slots. Example: f(1, int, 3) has positions [0,2,1], so 1 goes to slot 0,
                        // 3 to slot 2 and the delegate's argument to slot 1.
                        var combinedArguments = new MacroInstance?[positions.Count];
                        var index = 0;
                        foreach (var argument in a)
                        {
                            combinedArguments[positions[index++]] = argument;
                        }

                        foreach (var argument in nestedArguments)
                        {
                            combinedArguments[positions[index++]] = argument;
                        }

                        // The implementation is looked up on the type of the instance the delegate
                        // was created from, matched by the interface member's parameter list. If
                        // none is found this throws InvalidOperationException.
                        var actual = await type.TryGetFunction(nestedContext, false, name, member.ParameterList).ConfigureAwait(false) ?? throw new InvalidOperationException("Failed to resolve implementation of interface function.");
                        return await actual.Invoke(nestedContext, nestedInstance, combinedArguments).ConfigureAwait(false);
                    })));
                });
            }
            else
            {
                resolvedMember = new DotNetFunction(name, member.ReturnType, argumentTypes, (c, inst, a) =>
                {
                    return Task.FromResult<MacroInstance>(new DotNetInstance<MacroMember>(delegateType, new DotNetFunction(name, member.ReturnType, partialTypes, (nestedContext, nestedInstance, nestedArguments) =>
                    {
                        var combinedArguments = new MacroInstance?[positions.Count];
                        var index = 0;
                        foreach (var argument in a)
                        {
                            combinedArguments[positions[index++]] = argument;
                        }

                        foreach (var argument in nestedArguments)
                        {
                            combinedArguments[positions[index++]] = argument;
                        }

                        // For non-interface members the already-resolved member is invoked
                        // directly with the merged arguments.
                        return member.Invoke(nestedContext, nestedInstance, combinedArguments);
                    })));
                });
            }
            m_annotations.ResolvedCalls[context] = resolvedMember;
            return delegateType;
        }

        if (isInterfaceCall)
        {
            // Interface calls find the implementation from the receiving instance's type on each
            // invocation, instead of binding it once here.
            m_annotations.ResolvedCalls[context] = new DotNetFunction(name, member.ReturnType, partialTypes, async (c, i, a) =>
            {
                var actual = await i.InstanceType.TryGetFunction(c, false, name, member.ParameterList).ConfigureAwait(false) ?? throw new InvalidOperationException("Failed to resolve implementation of interface function.");
                return await actual.Invoke(c, i, a).ConfigureAwait(false);
            });
        }
        else
        {
            m_annotations.ResolvedCalls[context] = member;
        }

        return member.ReturnType;
    }

    /// <summary>
    /// Returns every argument's type in order, with placeholders included. When there are
    /// placeholders it also returns the real argument types, the placeholder types, and positions:
    /// the real arguments' original indices followed by the placeholders'. Example: (1, int, "s",
    /// double) gives positions [0,2,1,3].
    /// </summary>
    private async Task<(List<MacroType?> all, List<MacroType?> argumentTypes, List<MacroType?>? partialTypes, List<int>? positions)> Slice(MacroLanguageParser.ArgumentListContext? arguments)
    {
        var argumentList = arguments?.argument();
        if (argumentList is null)
        {
            // With no argument list there are zero arguments, and the partial lists stay null.
            return (new List<MacroType?>(), null, null, null);
        }

        var result = new List<MacroType?>();
        List<MacroType?>? argumentTypes = null;
        List<MacroType?>? partialTypes = null;
        List<int>? real = null;
        List<int>? partial = null;
        var position = 0;
        foreach (var argument in argumentList)
        {
            var fullType = argument.fullType();
            if (fullType is not null)
            {
                // At the first placeholder, the arguments already seen are copied in as real
                // arguments with indices 0 up to position-1.
                if (partialTypes is null)
                {
                    partialTypes = new List<MacroType?>(1);
                    partial = new List<int>(1);
                    argumentTypes = result.ToList();
                    real = Enumerable.Range(0, position).ToList();
                }
                var argumentType = await fullType.Accept(this).ConfigureAwait(false);
                result.Add(argumentType);
                partialTypes.Add(argumentType);
                partial!.Add(position);
            }
            else
            {
                var expression = argument.expression();
                // An argument without an expression gets a null type, which makes the call give
                // up.
                var argumentType = expression is not null ? await expression.Accept(this).ConfigureAwait(false) : null;
                result.Add(argumentType);
                real?.Add(position);
                argumentTypes?.Add(argumentType);
            }
            ++position;
        }

        if (partialTypes is not null)
        {
            var positions = new List<int>(real!.Count + partial!.Count);
            positions.AddRange(real);
            positions.AddRange(partial);
            return (result, argumentTypes!, partialTypes, positions);
        }
        // Without placeholders only the full type list is meaningful. CreateCall uses
        // argumentTypes only for partial calls.
        return (result, null!, null, null);
    }
}
