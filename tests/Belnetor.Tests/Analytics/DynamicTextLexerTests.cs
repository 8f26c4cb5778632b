/*
 * Parses a sample string with the dynamic-text lexer and parser, which share one error listener.
 * It checks the tree: literal text atoms, expressions with their type letter, chained properties
 * with an index, and named parameters that have a quoted argument, a bare argument or none.
 */
using System.Linq;
using Antlr4.Runtime;
using Xunit;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Common.AntlrHelpers;

namespace Belnetor.Tests.Analytics
{
    public class DynamicTextLexerTests
    {
        [Fact]
        public void LexesTextExpressionsPropertiesAndParameters()
        {
            var errors = new ErrorListener<ErrorData>(ErrorData.Create);
            var lexer = new DynamicTextLexer(new StringStream("GDP {{a} {s .Name[2].Unit -p \" [\" -s ] -m} / {c AutomaticTitle}"), null, null);
            // The default listeners are replaced so that every syntax error from the lexer or the
            // parser ends up in errors.
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errors);
            var parser = new DynamicTextParser(new CommonTokenStream(lexer), null, null);
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errors);

            var atoms = parser.dynamicText().atom();

            Assert.Empty(errors.Errors);
            // "{{" is literal text, so the first text atom runs up to "{s" and includes the
            // trailing space.
            Assert.Equal("GDP {{a} ", atoms[0].TEXT().GetText());
            var metadata = atoms[1].expression();
            Assert.Equal("s", metadata.EXPRESSION_TYPE().GetText());
            // Each property holds the next one in the chain: Name, then its index [2], then Unit.
            var name = metadata.property().property();
            Assert.Equal("Name", name.PROPERTY().GetText());
            Assert.Equal("[2]", name.INDEX().GetText());
            Assert.Equal("Unit", name.property().PROPERTY().GetText());
            Assert.Equal(new[] { "-p", "-s", "-m" }, metadata.namedParameter().Select(p => p.PARAMETERNAME().GetText()));
            // A quoted argument keeps its quotes.
            Assert.Equal("\" [\"", metadata.namedParameter(0).parameter().QUOTED_ARGUMENT().GetText());
            // A bare "]" is read as an argument, not as the end of an index.
            Assert.Equal("]", metadata.namedParameter(1).parameter().ARGUMENT().GetText());
            // -m comes right before "}" and so has no argument.
            Assert.Null(metadata.namedParameter(2).parameter());
            Assert.Equal(" / ", atoms[2].TEXT().GetText());
            // With "c", the expression is the bare property AutomaticTitle.
            Assert.Equal("AutomaticTitle", atoms[3].expression().property().PROPERTY().GetText());
        }
    }
}
