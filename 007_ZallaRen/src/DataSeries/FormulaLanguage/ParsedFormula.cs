using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// A formula read by <see cref="FormulaProvider.Parse"/>: its tree, the series, lists and
    /// macros it names (each with its node), the user functions it calls and what its other
    /// names stand for. It can be written back with names replaced, and evaluated once its
    /// series are given.
    /// </summary>
    public sealed class ParsedFormula
    {
        private readonly FormulaSemantics m_semantics;
        private readonly IBuiltInFunctionProvider? m_builtIns;

        internal ParsedFormula(string text, FormulaLanguageParser.FormulaContext tree, FormulaSemantics semantics, IBuiltInFunctionProvider? builtIns)
        {
            Text = text;
            Tree = tree;
            m_semantics = semantics;
            m_builtIns = builtIns;
        }

        public string Text { get; }

        public FormulaLanguageParser.FormulaContext Tree { get; }

        /// <summary>
        /// The series, lists and macros that the formula names, in the order written; a name
        /// written twice is listed twice, each with its own node. A macro comes with the series
        /// it is called with (each with its node).
        /// </summary>
        public IReadOnlyList<(IParseTree node, ItemIdentifier identifier, bool isMacro, IReadOnlyList<(IParseTree node, ItemIdentifier identifier)> macroArguments)> Identifiers => m_semantics.Identifiers;

        /// <summary>
        /// The user functions (from the parse context) that the formula calls.
        /// </summary>
        public IReadOnlyCollection<ParsedFunction> Functions => m_semantics.Functions;

        public IReadOnlyDictionary<IParseTree, FormulaAnnotation> Annotations => m_semantics.Annotations;

        public IReadOnlyCollection<ErrorData> Errors => m_semantics.Errors;

        public bool ReferencesDocumentVariable => m_semantics.ReferencesDocumentVariable;

        /// <summary>
        /// Whether the formula is nothing but one series, list or macro (a macro may take
        /// arguments), with no declarations, operators or calls.
        /// </summary>
        public bool IsSingleItemIdentifier
        {
            get
            {
                if (Tree.declarations().declaration().Length > 0 || Identifiers.Count != 1)
                {
                    return false;
                }

                var operation = Tree.expression().binaryOperation();
                while (operation.nested() != null && operation.@operator == null)
                {
                    operation = operation.nested().expression().binaryOperation();
                }

                return operation.@operator == null && (operation.macro() != null || operation.constant() is { } c && c.number() == null);
            }
        }

        /// <summary>
        /// Writes the formula with the given nodes (from <see cref="Identifiers"/> or
        /// <see cref="Annotations"/>) replaced by other names.
        /// </summary>
        /// <param name="fullExpression">Include the declarations; otherwise only the expression.</param>
        /// <param name="escapeEverything">Write every replacement in quotes; otherwise only those
        /// that need them to read back as one name.</param>
        /// <param name="ignoreRevisions">Drop the revisions of the replaced names.</param>
        public string Format(IReadOnlyDictionary<IParseTree, string> replacements, bool fullExpression = true, bool escapeEverything = false, bool ignoreRevisions = false)
        {
            var edits = new List<(int Start, int Stop, string Text)>();
            foreach (var (node, text) in replacements)
            {
                if (node is ParserRuleContext context)
                {
                    var revision = ignoreRevisions ? null : Identifiers.FirstOrDefault(i => i.node == node).identifier?.Revision;
                    var name = escapeEverything ? QuoteAlways(text) : Identifier.Quote(text);
                    edits.Add((context.Start.StartIndex, context.Stop.StopIndex, revision == null ? name : name + "{" + revision.Value.ToShortString() + "}"));
                }
            }

            return Write(edits, fullExpression);
        }

        /// <summary>
        /// Writes the formula with the named series replaced: each series whose identifier is a
        /// key, with its revision or without, is written as the new name, with
        /// <paramref name="revision"/> when given, without a revision when
        /// <paramref name="ignoreRevisions"/>, and otherwise with the revision it had.
        /// </summary>
        public string Format(IReadOnlyDictionary<ItemIdentifier, string> replacements, Revision? revision = null, bool ignoreRevisions = false)
        {
            var edits = new List<(int Start, int Stop, string Text)>();
            foreach (var (node, identifier, _, _) in Identifiers)
            {
                if (node is not ParserRuleContext context || m_semantics.Annotations.ContainsKey(node))
                {
                    continue;
                }

                if (replacements.TryGetValue(identifier, out var name) || replacements.TryGetValue(identifier.WithoutRevision, out name))
                {
                    edits.Add((context.Start.StartIndex, context.Stop.StopIndex, Identifier.CreateSeriesExpression(name, revision ?? (ignoreRevisions ? null : identifier.Revision))));
                }
            }

            return Write(edits, true);
        }

        /// <summary>
        /// Evaluates the formula. <paramref name="inputs"/> holds the value of each node of
        /// <see cref="Identifiers"/>: an <see cref="ObservationValueCollection"/> (null for a
        /// series that could not be had), or for a list one per member. The result is an
        /// <see cref="ObservationValueCollection"/>, or when a list is among the inputs a list of
        /// them, one per member.
        /// </summary>
        public object Evaluate(IFunctionEvaluationContext context, IReadOnlyDictionary<IParseTree, object> inputs, Dictionary<IParseTree, object>? cachedContext)
        {
            var merged = Merge(inputs, cachedContext);
            var listLength = ListLength(merged);
            if (listLength < 0)
            {
                return ToCollection(context, new FormulaEvaluator(context, m_builtIns, merged).EvaluateFormula(Tree, m_semantics.Annotations));
            }

            var results = new List<ObservationValueCollection>(listLength);
            for (var i = 0; i < listLength; i++)
            {
                context.ThrowIfCancellationRequested();
                var item = merged.ToDictionary(p => p.Key, p => p.Value is System.Collections.IList list ? (i < list.Count ? list[i] : null) : p.Value);
                try
                {
                    results.Add(ToCollection(context, new FormulaEvaluator(context, m_builtIns, item!).EvaluateFormula(Tree, m_semantics.Annotations)));
                }
                catch (FormulaEvaluationException)
                {
                    results.Add(null!);
                }
            }

            return results;
        }

        /// <summary>
        /// Carries sets through the formula as <see cref="Evaluate"/> carries values: the result
        /// joins the sets (of errors, of input series) of all inputs, a
        /// <see cref="HashSet{T}"/>, or when a list of sets is among the inputs a list of them,
        /// each joined with the single sets.
        /// </summary>
        public object EvaluateLists<T>(IReadOnlyDictionary<IParseTree, object> inputs, Dictionary<IParseTree, object>? cachedContext)
        {
            var merged = Merge(inputs, cachedContext);
            var single = new HashSet<T>();
            List<HashSet<T>>? perItem = null;
            foreach (var value in merged.Values)
            {
                switch (value)
                {
                    case HashSet<T> set:
                        single.UnionWith(set);
                        break;
                    case IEnumerable<HashSet<T>> sets:
                        var list = sets.ToList();
                        perItem ??= list.Select(_ => new HashSet<T>()).ToList();
                        for (var i = 0; i < Math.Min(list.Count, perItem.Count); i++)
                        {
                            if (list[i] != null)
                            {
                                perItem[i].UnionWith(list[i]);
                            }
                        }

                        break;
                }
            }

            if (perItem == null)
            {
                return single;
            }

            perItem.ForEach(s => s.UnionWith(single));
            return perItem;
        }

        /// <summary>
        /// Carries the metadata of the inputs through the formula as <see cref="Evaluate"/>
        /// carries values: <paramref name="inputs"/> holds for each node of
        /// <see cref="Identifiers"/> its series' <see cref="MetaAttributeCollection"/> or its list's
        /// <see cref="ListMetadata"/>. With a list among them the result is a list of the items
        /// that <see cref="Evaluate"/> gives, member by member (each with the key, list and series
        /// metadata of the first list's member and the first error of the members); otherwise the
        /// first series' metadata. The context holds nothing more for the evaluation.
        /// </summary>
        public Task<(object Metadata, Dictionary<IParseTree, object> Context)> EvaluateMetadata(IReadOnlyDictionary<IParseTree, object> inputs, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var lists = Identifiers.Select(i => inputs.TryGetValue(i.node, out var value) ? value : null).OfType<ListMetadata>().ToList();
            object metadata;
            if (lists.Count == 0)
            {
                metadata = Identifiers.Select(i => inputs.TryGetValue(i.node, out var value) ? value : null).OfType<MetaAttributeCollection>().FirstOrDefault()!;
            }
            else
            {
                var count = lists.Min(l => l.Items.Count);
                var items = Enumerable.Range(0, count)
                    .Select(i => lists[0].Items[i] with { Error = lists.Select(l => l.Items[i].Error).FirstOrDefault(e => e != null) })
                    .ToList();
                metadata = new ListMetadata(lists[0], items, lists[0].Meta);
            }

            return Task.FromResult((metadata, new Dictionary<IParseTree, object>()));
        }

        private static Dictionary<IParseTree, object> Merge(IReadOnlyDictionary<IParseTree, object> inputs, Dictionary<IParseTree, object>? cachedContext)
        {
            var merged = new Dictionary<IParseTree, object>();
            if (cachedContext != null)
            {
                foreach (var (node, value) in cachedContext)
                {
                    merged[node] = value;
                }
            }

            foreach (var (node, value) in inputs)
            {
                merged[node] = value;
            }

            return merged;
        }

        private static int ListLength(Dictionary<IParseTree, object> inputs)
        {
            var lengths = inputs.Values.OfType<System.Collections.IList>().Where(l => l is not IObservationValueVector).Select(l => l.Count).ToList();
            return lengths.Count == 0 ? -1 : lengths.Min();
        }

        private static ObservationValueCollection ToCollection(IFunctionEvaluationContext context, object value)
        {
            return value switch
            {
                ObservationValueCollection collection => collection,
                ObservationValue scalar => ObservationValueCollection.WithValue(scalar, context.Calendar.StartIndex, context.Calendar.Count),
                IObservationValueResultVector vector => new ObservationValueCollection(Enumerable.Range(vector.StartIndex, vector.Count).Select(i => vector[i]).ToArray(), vector.StartIndex),
                IObservationValueVector vector => new ObservationValueCollection(Enumerable.Range(context.Calendar.StartIndex, context.Calendar.Count).Select(i => vector[i]).ToArray(), context.Calendar.StartIndex),
                _ => throw new FormulaEvaluationException("The formula does not give a series"),
            };
        }

        private string Write(List<(int Start, int Stop, string Text)> edits, bool fullExpression)
        {
            var first = fullExpression ? 0 : Tree.expression().Start.StartIndex;
            var last = (fullExpression ? Tree.Stop.StopIndex : Tree.expression().Stop.StopIndex);
            if (Tree.Stop.Type == TokenConstants.EOF)
            {
                last = Math.Max(last, Text.Length - 1);
            }

            var builder = new StringBuilder();
            var position = first;
            foreach (var (start, stop, text) in edits.Where(e => e.Start >= first && e.Stop <= last).OrderBy(e => e.Start))
            {
                if (start < position)
                {
                    continue;
                }

                builder.Append(Text, position, start - position).Append(text);
                position = stop + 1;
            }

            if (position <= last && position < Text.Length)
            {
                builder.Append(Text, position, Math.Min(last, Text.Length - 1) - position + 1);
            }

            return fullExpression ? builder.ToString() : builder.ToString().Trim();
        }

        private static string QuoteAlways(string text) => "\"" + text.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";
    }
}
