/*
 * Tests the macro language's lexer and parser, its preprocessor and the flow check visitor. Parse
 * runs text through the lexer and the parser with one shared error listener. The preprocessor test
 * passes its output back to Parse, so preprocessing comes before parsing. FlowCheckVisitor runs on
 * a finished tree and reports into the same listener as the parser.
 */
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using Xunit;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Analytics.Providers.Macro.Visitors;
using ZallaRen.Common.AntlrHelpers;

namespace Belnetor.Tests.Analytics
{
    public class MacroLanguageTests
    {
        private static (MacroLanguageParser.MacroContext Tree, ErrorListener<ErrorData> Errors) Parse(string text)
        {
            var errors = new ErrorListener<ErrorData>(ErrorData.Create);
            var lexer = new MacroLanguageLexer(new StringStream(text));
            // Dropping the default listeners sends lexer errors only to the shared listener, so
            // one empty Errors list proves that both lexing and parsing succeeded.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errors);
            var parser = new MacroLanguageParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errors);
            // The parse starts at the macro rule, and any syntax errors land in the listener that
            // is returned with the tree.
            return (parser.macro(), errors);
        }

        [Fact]
        public void ParsesImportsFunctionsAndOperatorPrecedence()
        {
            var (tree, errors) = Parse(@"
                from System.EntityTypes import TimeSeries as Series, Region;
                // a comment
                int Sum(int a, int b) { var c = a + b; return c; }
                bool Check(int x) { if (x < 1 + 2 && !(x == 0)) return true; else { return exists(Sum(x, int)); } }
                void Fill(Series s) { s.Title = ""a \""b\"" c""; string[] l = string[] { ""x"", s.Name }; }");

            Assert.Empty(errors.Errors);
            var import = tree.importDeclaration().Single();
            Assert.Equal("System", import.store().GetText());
            // The import splits its dotted path: "System" is the store, the rest are identifiers,
            // and "as Series" is the alias of the first item.
            Assert.Equal(new[] { "EntityTypes" }, import.IDENTIFIER().Select(i => i.GetText()));
            Assert.Equal("Series", import.importItem(0).alias().IDENTIFIER().GetText());
            Assert.Equal(new[] { "Sum", "Check", "Fill" }, tree.functionDeclaration().Select(f => f.name.Text));

            // "x < 1 + 2 && !(x == 0)": && binds loosest, then <, then +.
            var condition = (MacroLanguageParser.BinaryOperationContext)tree.functionDeclaration(1)
                .functionBody().block().statement(0).ifStatement().expression();
            Assert.Equal("&&", condition.op.Text);
            var less = (MacroLanguageParser.BinaryOperationContext)condition.expression(0);
            Assert.Equal("<", less.op.Text);
            Assert.IsType<MacroLanguageParser.BinaryOperationContext>(less.expression(1));
            Assert.IsType<MacroLanguageParser.UnaryOperationContext>(condition.expression(1));

            // The built-in type keywords carry the token numbers DeclarationsVisitor names.
            var parameter = tree.functionDeclaration(0).parameterList().parameter(0);
            Assert.Equal(16, parameter.fullType().type().builtinType().GetChild<Antlr4.Runtime.Tree.ITerminalNode>(0).Symbol.Type);
        }

        [Fact]
        public void PreprocessorKeepsTheBranchForTheMacroVersion()
        {
            var preprocessor = new Preprocessor(new Dictionary<string, string> { ["VERSION"] = MacroDataModel.MacroVersion.ToString() });
            var errors = new ErrorListener<ErrorData>(ErrorData.Create);
            preprocessor.ErrorListener = errors;

            // The expected text keeps the ">= 5" branch and drops the "== 9" one, so it holds only
            // while MacroVersion is at least 5 and not 9.
            var text = preprocessor.Parse("#if VERSION >= 5\nint New() { return 1; }\n#else\nint Old() { return 0; }\n#endif\n#if VERSION == 9\nint Nine() { return 9; }\n#endif");

            Assert.Empty(errors.Errors);
            // Every directive line and every dropped line stays as an empty line, so the 8 source
            // lines give 8 output lines and parse positions still match the source.
            Assert.Equal("\nint New() { return 1; }\n\n\n\n\n\n\n", text);
            var (tree, parseErrors) = Parse(text);
            Assert.Empty(parseErrors.Errors);
            Assert.Equal("New", tree.functionDeclaration().Single().name.Text);

            // The same listener is reused, and the first text added no errors, so these three
            // messages all come from this text: the stray else, the one-operand condition "A", and
            // the if left open.
            preprocessor.Parse("#else\n#if A\n");
            Assert.Equal(new[] { "'else' directive is missing beginning 'if' directive", "Macros only support two operands", "Missing corresponding 'endif' directive" }, errors.Errors.Select(e => e.Message));
        }

        [Fact]
        public void PreprocessorTakesAnUnclosedQuoteToTheEndOfTheCondition()
        {
            var preprocessor = new Preprocessor(new Dictionary<string, string>());

            var text = preprocessor.Parse("#if A == \"A\nint F() { return 1; }\n#endif");

            // The quote runs to the end of the line, the condition keeps F, and the three lines
            // stay three lines.
            Assert.Equal("\nint F() { return 1; }\n\n", text);
        }

        [Fact]
        public void ReportsSyntaxErrorsAndMissingReturns()
        {
            var (_, syntax) = Parse("int F( { return 1; }");
            Assert.NotEmpty(syntax.Errors);

            // Only F can reach its end without returning: G ends its else in an error statement,
            // and H is void.
            var (tree, errors) = Parse("int F(bool b) { if (b) return 1; } int G(bool b) { if (b) return 1; else error \"no\"; } void H() { }");
            Assert.Empty(errors.Errors);
            // The flow check is a second pass over a tree that parsed cleanly, and its error
            // points at the function's name token.
            tree.Accept(new FlowCheckVisitor(errors));
            var error = Assert.Single(errors.Errors);
            Assert.Equal("Not all code paths return a value.", error.Message);
            Assert.Equal("F", error.StartToken.Text);
        }
    }
}
