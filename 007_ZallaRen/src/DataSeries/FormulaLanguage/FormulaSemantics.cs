/*
 * Resolves what the names in a parsed formula stand for and collects what it finds. AnalyzeFormula
 * visits the top-level declarations in order, then walks the main expression. Each declared
 * function is analysed by a nested FormulaSemantics that knows only its parameters and the local
 * functions declared before it. Walk sends constants, macros and calls to their analysers, which
 * fill Identifiers, Functions, Annotations and ReferencesDocumentVariable. Error either records a
 * problem or, in fail-fast mode, throws at the first one. Because declarations are registered only
 * as they are reached, a variable or local function resolves only after its declaration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// What a node of a parsed formula stands for, where that is more than its text: a function
    /// parameter, a declared variable, a document variable or a called function.
    /// </summary>
    public sealed class FormulaAnnotation
    {
        internal FormulaAnnotation(FormulaDocumentVariable? formulaDocumentVariable = null, ParsedFunction? function = null, string? parameterName = null, string? variableName = null)
        {
            FormulaDocumentVariable = formulaDocumentVariable;
            Function = function;
            ParameterName = parameterName;
            VariableName = variableName;
        }

        /// <summary>
        /// Set only for a document variable reference. Each annotation made by FormulaSemantics
        /// sets exactly one of the four properties.
        /// </summary>
        public FormulaDocumentVariable? FormulaDocumentVariable { get; }

        /// <summary>
        /// The user function a call resolves to (null for a built-in function).
        /// </summary>
        public ParsedFunction? Function { get; }

        public string? ParameterName { get; }

        public string? VariableName { get; }
    }

    /// <summary>
    /// Walks a parse tree of the formula language and finds what its names stand for: series and
    /// lists (with revisions), macros, parameters, declared variables and functions, document
    /// variables and calls, and the errors in them.
    /// </summary>
    internal sealed class FormulaSemantics
    {
        /// <summary>
        /// When null, the macro and revision checks are skipped, every document variable is an
        /// error, and calls are never looked up in a context.
        /// </summary>
        private readonly IFormulaParseContext? m_context;
        private readonly IBuiltInFunctionProvider? m_builtIns;
        /// <summary>
        /// When false, a call that resolves nowhere is passed over without an error.
        /// </summary>
        private readonly bool m_requireExactFunctionMatches;
        private readonly bool m_failFast;
        /// <summary>
        /// Each series or macro found, with its node. macroArguments is empty for everything but
        /// macros.
        /// </summary>
        private readonly List<(IParseTree node, ItemIdentifier identifier, bool isMacro, IReadOnlyList<(IParseTree node, ItemIdentifier identifier)> macroArguments)> m_identifiers = new();
        private readonly List<ParsedFunction> m_functions = new();
        private readonly List<ErrorData> m_errors = new();
        /// <summary>
        /// Keyed by upper-cased name and parameter count, so functions of the same name but
        /// different arity can coexist. AnalyzeCall looks names up with ToUpperInvariant.
        /// </summary>
        private readonly Dictionary<(string Name, int ParameterCount), ParsedFunction> m_localFunctions;
        private readonly HashSet<string> m_variables = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A function body's own parameter names, compared case-insensitively. A nested body starts
        /// with an empty m_variables, so inside a function the formula's variables are not treated
        /// as variables.
        /// </summary>
        private readonly HashSet<string> m_parameters;

        internal FormulaSemantics(IFormulaParseContext? context, IBuiltInFunctionProvider? builtIns, bool requireExactFunctionMatches, bool failFast,
            IEnumerable<string>? parameters = null, Dictionary<(string, int), ParsedFunction>? localFunctions = null)
        {
            m_context = context;
            m_builtIns = builtIns;
            m_requireExactFunctionMatches = requireExactFunctionMatches;
            m_failFast = failFast;
            m_parameters = new HashSet<string>(parameters ?? Array.Empty<string>(), StringComparer.OrdinalIgnoreCase);
            // Copied, so functions that a nested analysis registers never reach the caller's
            // table. A body also never sees functions declared after it, or itself.
            m_localFunctions = localFunctions != null ? new Dictionary<(string, int), ParsedFunction>(localFunctions) : new Dictionary<(string, int), ParsedFunction>();
        }

        public IReadOnlyList<(IParseTree node, ItemIdentifier identifier, bool isMacro, IReadOnlyList<(IParseTree node, ItemIdentifier identifier)> macroArguments)> Identifiers => m_identifiers;

        public IReadOnlyCollection<ParsedFunction> Functions => m_functions;

        public IReadOnlyCollection<ErrorData> Errors => m_errors;

        public Dictionary<IParseTree, FormulaAnnotation> Annotations { get; } = new();

        public bool ReferencesDocumentVariable { get; private set; }

        public void AnalyzeFormula(FormulaLanguageParser.FormulaContext formula)
        {
            foreach (var declaration in formula.declarations().declaration())
            {
                if (declaration.functionDeclaration() is { } function)
                {
                    // A function declared inside the formula has no source id or name, and its
                    // definition text is the declaration's own text.
                    var parsed = AnalyzeFunction(function, new FunctionDefinition(null, function.GetText(), null), null, null);
                    // A later declaration with the same name and parameter count replaces the
                    // earlier one without an error.
                    m_localFunctions[(parsed.UpperName, parsed.ParameterCount)] = parsed;
                    Annotations[function] = new FormulaAnnotation(function: parsed);
                    // What the declared function uses, the formula uses.
                    m_identifiers.AddRange(parsed.Identifiers);
                    // ToList is needed because the filter reads m_functions while AddRange adds to
                    // it. Without it, the list would be changed during its own enumeration.
                    m_functions.AddRange(parsed.UsedFunctions.Where(f => !m_functions.Contains(f)).ToList());
                    ReferencesDocumentVariable |= parsed.Analysis.ReferencesDocumentVariable;
                }
                else if (declaration.variableDeclaration() is { } variable)
                {
                    // The expression is walked before the name is added, so a variable's own name
                    // inside its expression does not resolve to that variable.
                    Walk(variable.expression());
                    var name = variable.identifier().GetText();
                    m_variables.Add(name);
                    Annotations[variable] = new FormulaAnnotation(variableName: name);
                }
            }

            Walk(formula.expression());
        }

        public ParsedFunction AnalyzeFunction(FormulaLanguageParser.FunctionDeclarationContext declaration, FunctionDefinition definition, string? sourceId, string? sourceName)
        {
            var parameters = declaration.functionParameter().Select(p => p.GetText()).ToList();
            var name = declaration.functionName().GetText();
            // The body is analysed with its own state. Its errors are copied into this instance
            // below, while what it found travels inside the returned ParsedFunction.
            var body = new FormulaSemantics(m_context, m_builtIns, m_requireExactFunctionMatches, m_failFast, parameters, m_localFunctions);
            // Names differing only in case count as duplicates. For example, (x, X) gives 2
            // parameters but 1 distinct name, so an error is raised.
            if (parameters.Distinct(StringComparer.OrdinalIgnoreCase).Count() != parameters.Count)
            {
                body.Error("Function '" + name + "' has two parameters of the same name", declaration.functionName().Start);
            }

            body.Walk(declaration.expression());
            m_errors.AddRange(body.m_errors);
            return new ParsedFunction(name, parameters, declaration.expression(), definition, sourceId, sourceName, body);
        }

        /// <summary>
        /// Constants and macros return without descending, so the parts of a macro are seen only as
        /// its arguments. A call breaks out of the switch instead, so its argument expressions are
        /// still walked.
        /// </summary>
        private void Walk(IParseTree node)
        {
            switch (node)
            {
                case FormulaLanguageParser.ConstantContext constant:
                    AnalyzeConstant(constant);
                    return;
                case FormulaLanguageParser.MacroContext macro:
                    if (m_context != null && !m_context.AllowMacro)
                    {
                        Error("Macros cannot be used here", macro.Start);
                    }

                    // The series that the macro is called with (plain, quoted or nested macros; not
                    // numbers) are its arguments.
                    var arguments = macro.children
                        .Where(c => c is FormulaLanguageParser.MacroIdentifierContext or FormulaLanguageParser.MacroQuotedIdentifierContext or FormulaLanguageParser.NestedMacroContext)
                        .Select(c => (c, new ItemIdentifier(c.GetText(), c.GetText(), null)))
                        .ToList();
                    // A macro's identifier uses the whole macro text as both its text and its
                    // name, with no revision.
                    m_identifiers.Add((macro, new ItemIdentifier(macro.GetText(), macro.GetText(), null), true, arguments));
                    return;
                case FormulaLanguageParser.CallContext call:
                    AnalyzeCall(call);
                    break;
            }

            for (var i = 0; i < node.ChildCount; i++)
            {
                Walk(node.GetChild(i));
            }
        }

        /// <summary>
        /// Lookup order is local functions first, then the context's functions, then built-ins.
        /// Only the first two annotate the call; a built-in match leaves no annotation.
        /// </summary>
        private void AnalyzeCall(FormulaLanguageParser.CallContext call)
        {
            var name = call.functionName().GetText();
            var count = call.expression().Length;
            if (m_localFunctions.TryGetValue((name.ToUpperInvariant(), count), out var local))
            {
                Annotations[call] = new FormulaAnnotation(function: local);
                return;
            }

            string? errorMessage = null;
            // The context's errorMessage is kept even when the lookup fails. If it also returns
            // true with a null function, the call falls through to the built-ins.
            if (m_context != null && m_context.TryGetFunction(name, count, out var parsedFunction, out errorMessage) && parsedFunction != null)
            {
                Annotations[call] = new FormulaAnnotation(function: parsedFunction);
                if (!m_functions.Contains(parsedFunction))
                {
                    m_functions.Add(parsedFunction);
                }

                return;
            }

            if (m_builtIns != null && m_builtIns.LookupFunction(new FunctionSignature(name, count)).Count > 0)
            {
                return;
            }

            // The context's message is preferred. The generic one is used only when the context
            // gave none or there is no context.
            if (m_requireExactFunctionMatches)
            {
                Error(errorMessage ?? $"Unknown function '{name}' with {count} parameter(s)", call.functionName().Start);
            }
        }

        private void AnalyzeConstant(FormulaLanguageParser.ConstantContext constant)
        {
            if (constant.number() != null)
            {
                return;
            }

            var revisionContext = constant.revision();
            // Only unquoted identifiers can be parameters, variables or document variables. A
            // quoted identifier is always treated as a series.
            if (constant.identifier() is { } plain)
            {
                var text = plain.GetText();
                if (m_parameters.Contains(text) || m_variables.Contains(text))
                {
                    if (revisionContext != null)
                    {
                        Error("'" + text + "' is not a series and cannot have a revision", revisionContext.Start);
                    }

                    // When a name is both a parameter and a variable, the parameter wins.
                    Annotations[constant] = m_parameters.Contains(text) ? new FormulaAnnotation(parameterName: text) : new FormulaAnnotation(variableName: text);
                    return;
                }

                if (Identifier.IsVariable(text))
                {
                    AnalyzeDocumentVariable(constant, text);
                    return;
                }
            }

            Revision? revision = null;
            if (revisionContext != null)
            {
                if (m_context != null && !m_context.AllowRevision)
                {
                    Error("Revisions cannot be used here", revisionContext.Start);
                }

                // The revision is still read after a "not allowed" error, so the identifier is
                // recorded with it unless fail-fast mode has thrown.
                revision = ReadRevision(revisionContext);
            }

            // The identifier keeps the full text, revision included, while the name excludes the
            // revision.
            var name = constant.identifier()?.GetText() ?? constant.quotedIdentifier().GetText();
            m_identifiers.Add((constant, new ItemIdentifier(constant.GetText(), name, revision), false, Array.Empty<(IParseTree, ItemIdentifier)>()));
        }

        private void AnalyzeDocumentVariable(FormulaLanguageParser.ConstantContext constant, string text)
        {
            // The prefix is stripped first, so the error messages below show the name without it.
            var nameWithoutPrefix = text.Substring(Identifier.VariablePrefix.Length);
            if (m_context == null || !m_context.AllowDocumentVariables)
            {
                Error("Document variables cannot be used here", constant.Start);
                return;
            }

            if (!m_context.TryGetDocumentVariable(nameWithoutPrefix, out var variable))
            {
                Error("Unknown document variable '" + nameWithoutPrefix + "'", constant.Start);
                return;
            }

            ReferencesDocumentVariable = true;
            Annotations[constant] = new FormulaAnnotation(formulaDocumentVariable: variable);
            // Only an identifier-kind document variable with a non-empty Value adds a series
            // identifier, tied to the referring constant.
            if (variable is IdentifierFormulaDocumentVariable { Value: { Length: > 0 } value })
            {
                m_identifiers.Add((constant, new ItemIdentifier(value), false, Array.Empty<(IParseTree, ItemIdentifier)>()));
            }
        }

        /// <summary>
        /// A revision is a release number, an offset from now, an offset from the document, or a
        /// date with an optional adjustment.
        /// </summary>
        private Revision? ReadRevision(FormulaLanguageParser.RevisionContext revision)
        {
            if (revision.release() is { } release)
            {
                return new Revision(int.Parse(release.DIGITS().GetText(), CultureInfo.InvariantCulture));
            }

            if (revision.vintageNow() is { } now)
            {
                return new Revision(RelativeRevisionStartPoint.Now, ReadAdjustment(now.relativeOffset()));
            }

            if (revision.vintageDoc() is { } doc)
            {
                return new Revision(RelativeRevisionStartPoint.Doc, ReadAdjustment(doc.relativeOffset()));
            }

            var date = revision.vintageDate();
            // The two-digit groups are, in order, month, day, hour, minute and second. Groups that
            // are absent become zero.
            int Part(int i) => int.Parse(date.two_digits(i).GetText(), CultureInfo.InvariantCulture);
            var parts = date.two_digits().Length;
            var offset = TimeSpan.Zero;
            if (date.offset() is { } o)
            {
                // Hours come from DIGITS and minutes from the optional two-digit group. For
                // example, 5 and 30 with a minus sign give -05:30.
                offset = new TimeSpan(int.Parse(o.DIGITS().GetText(), CultureInfo.InvariantCulture), o.two_digits() != null ? int.Parse(o.two_digits().GetText(), CultureInfo.InvariantCulture) : 0, 0);
                if (o.REV_MINUS() != null)
                {
                    offset = -offset;
                }
            }

            // The DateTimeOffset constructor throws ArgumentOutOfRangeException for an impossible
            // date such as month 13, or for an offset out of range. That is reported as an invalid
            // date.
            try
            {
                // For example, 2020 with groups 03, 15 and 14 gives 3 parts, so the result is
                // 2020-03-15 14:00:00 at the given offset.
                var vintage = new DateTimeOffset(int.Parse(date.four_digits().GetText(), CultureInfo.InvariantCulture), Part(0), Part(1),
                    parts > 2 ? Part(2) : 0, parts > 3 ? Part(3) : 0, parts > 4 ? Part(4) : 0, offset);
                return new Revision(vintage, ReadAdjustment(date.relativeOffset()));
            }
            catch (ArgumentOutOfRangeException)
            {
                Error("'" + revision.GetText() + "' is not a valid date", revision.Start);
                // The identifier is then recorded without a revision.
                return null;
            }
        }

        /// <summary>
        /// Returns 0 when there is no offset, otherwise the signed value. For example, a minus sign
        /// with 2 gives -2.
        /// </summary>
        private static int ReadAdjustment(FormulaLanguageParser.RelativeOffsetContext? offset)
        {
            if (offset == null)
            {
                return 0;
            }

            var value = int.Parse(offset.DIGITS().GetText(), CultureInfo.InvariantCulture);
            return offset.REV_MINUS() != null ? -value : value;
        }

        private void Error(string message, IToken token)
        {
            var error = new ErrorData(message, token);
            m_errors.Add(error);
            if (m_failFast)
            {
                // The exception carries only this error. Earlier ones stay in Errors.
                throw new ParseException(new[] { error });
            }
        }
    }
}
