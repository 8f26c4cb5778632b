using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Antlr4.Runtime;
using Xunit;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Analytics.Providers.Macro.Visitors;
using ZallaRen.Common.AntlrHelpers;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;

namespace Belnetor.Tests.Analytics
{
    // Running a macro: the text goes through the steps FileStorageMacroTypeProvider.ParseMacro
    // joins (preprocessor, parser, declarations, types, flow check), and the function found in
    // the table is invoked as MacroSeriesProvider.ExecuteMacro invokes it.
    public class MacroRunTests
    {
        private const string Text = @"
#if VERSION >= 1
int Sum(int a, int b) { var c = a + b; return c + a; }
#endif
int Twice(int x) { if (x > 3) return Sum(x, x + 1); else return 0 - x; }";

        private static async Task<(ModuleAnnotations, MacroExecutionContext)> Load(string text)
        {
            var errors = new BailErrorListener<ErrorData>(new ErrorListener<ErrorData>(ErrorData.Create));
            var preprocessor = new Preprocessor(new Dictionary<string, string> { ["VERSION"] = MacroDataModel.MacroVersion.ToString() }) { ErrorListener = errors };
            var lexer = new MacroLanguageLexer(new StringStream(preprocessor.Parse(text)));
            lexer.RemoveErrorListeners();
            lexer.AddErrorListener(errors);
            var parser = new MacroLanguageParser(new CommonTokenStream(lexer));
            parser.RemoveErrorListeners();
            parser.AddErrorListener(errors);
            var tree = parser.macro();

            var annotations = new ModuleAnnotations();
            await tree.Accept(new DeclarationsVisitor(null, null, errors, annotations, CachePreference.AvoidCache));
            var context = new MacroExecutionContext(null, null, new TestAttributeSource(DictionaryAttributeCollection.LoadFromXml(XElement.Parse("<dictionary />"))), new NoEntities());
            await context.Initialize(null, CachePreference.AvoidCache, null);
            await tree.Accept(new TypeVisitor(context, errors, annotations));
            tree.Accept(new FlowCheckVisitor(errors));
            return (annotations, context);
        }

        private static Task<MacroInstance> Run(ModuleAnnotations annotations, MacroExecutionContext context, string name, int argument) =>
            annotations.FunctionTable.Single(f => f.Key.Name == name).Value.Invoke(context, null, new MacroInstance[] { new DotNetInstance<int>(MacroType.Integer, argument) });

        [Fact]
        public async Task AFunctionCallsAnotherAndReturnsItsValue()
        {
            var (annotations, context) = await Load(Text);

            // Twice(5) = Sum(5, 6) = (5 + 6) + 5 = 16; Twice(2) takes the else branch: 0 - 2 = -2.
            Assert.Equal(16, (await Run(annotations, context, "Twice", 5)).ValueObject);
            Assert.Equal(-2, (await Run(annotations, context, "Twice", 2)).ValueObject);
        }

        [Fact]
        public async Task AnErrorStatementStopsTheRunWithItsMessage()
        {
            var (annotations, context) = await Load(@"int Positive(int x) { if (x < 0) error ""negative""; return x; }");

            Assert.Equal(3, (await Run(annotations, context, "Positive", 3)).ValueObject);
            var error = await Assert.ThrowsAsync<MacroException>(() => Run(annotations, context, "Positive", -1));
            Assert.Equal("negative", error.Message);
        }

        [Fact]
        public async Task ABuiltInTypeCalledWithArgumentsNoConstructorTakesIsReported()
        {
            var error = await Assert.ThrowsAsync<BailException>(() => Load(@"date Start() { return date(true); }"));

            Assert.StartsWith("Constructor date(", error.Message);
        }

        private sealed class NoEntities : IEntityDefinitionCollectionSource
        {
            public EntityDefinitionCollection EntityDefinitionCollection { get; } = new();
            public Task<EntityDefinitionCollection> EntityDefinitionCollectionAsync => Task.FromResult(EntityDefinitionCollection);
        }
    }
}
