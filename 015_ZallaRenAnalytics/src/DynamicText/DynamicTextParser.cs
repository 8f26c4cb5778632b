using System;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.DynamicText {
	[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.13.1")]
	[System.CLSCompliant(false)]
	public class DynamicTextParser : Parser {
		protected static Antlr4.Runtime.Dfa.DFA[] decisionToDFA;
		protected static Antlr4.Runtime.Atn.PredictionContextCache sharedContextCache = new Antlr4.Runtime.Atn.PredictionContextCache();
		public const int
			TEXT=1, EXPRESSION_START=2, EXPRESSION_END=3, EXPRESSION_TYPE=4, EXPRESSION_WS=5, 
			EXPRESSIONVALUESTART_WS=6, DOT=7, PROPERTY=8, INDEX=9, EXPRESSIONVALUE_PARAMETERSTART=10, 
			PARAMETERNAME=11, ARGUMENT=12, QUOTED_ARGUMENT=13, EXPRESSIONPARAMETERS_WS=14;
		public const int
			RULE_dynamicText = 0, RULE_atom = 1, RULE_expression = 2, RULE_property = 3, 
			RULE_parameter = 4, RULE_namedParameter = 5;
		public static readonly string[] ruleNames = {
			"dynamicText", "atom", "expression", "property", "parameter", "namedParameter"
		};

		private static readonly string[] _LiteralNames = {
			null, null, "'{'", "'}'", null, null, null, "'.'"
		};
		private static readonly string[] _SymbolicNames = {
			null, "TEXT", "EXPRESSION_START", "EXPRESSION_END", "EXPRESSION_TYPE", 
			"EXPRESSION_WS", "EXPRESSIONVALUESTART_WS", "DOT", "PROPERTY", "INDEX", 
			"EXPRESSIONVALUE_PARAMETERSTART", "PARAMETERNAME", "ARGUMENT", "QUOTED_ARGUMENT", 
			"EXPRESSIONPARAMETERS_WS"
		};
		public static readonly IVocabulary DefaultVocabulary = new Vocabulary(_LiteralNames, _SymbolicNames);

		[NotNull]
		public override IVocabulary Vocabulary
		{
			get
			{
				return DefaultVocabulary;
			}
		}

		public override string GrammarFileName { get { return "DynamicTextParser.g4"; } }

		public override string[] RuleNames { get { return ruleNames; } }

		public override int[] SerializedAtn { get { return _serializedATN; } }

		static DynamicTextParser() {
			decisionToDFA = new Antlr4.Runtime.Dfa.DFA[_ATN.NumberOfDecisions];
			for (int i = 0; i < _ATN.NumberOfDecisions; i++) {
				decisionToDFA[i] = new Antlr4.Runtime.Dfa.DFA(_ATN.GetDecisionState(i), i);
			}
		}
		private static int[] _serializedATN = {
			4,1,14,69,2,0,7,0,2,1,7,1,2,2,7,2,2,3,7,3,2,4,7,4,2,5,7,5,1,0,5,0,14,
			8,0,10,0,12,0,17,9,0,1,0,1,0,1,1,1,1,3,1,23,8,1,1,2,1,2,1,2,1,2,3,2,29,
			8,2,1,2,3,2,32,8,2,1,2,5,2,35,8,2,10,2,12,2,38,9,2,3,2,40,8,2,1,2,1,2,
			1,3,1,3,3,3,46,8,3,1,3,1,3,3,3,50,8,3,1,3,1,3,1,3,1,3,3,3,56,8,3,1,3,
			1,3,1,3,3,3,61,8,3,1,4,1,4,1,5,1,5,3,5,67,8,5,1,5,0,0,6,0,2,4,6,8,10,
			0,1,1,0,12,13,74,0,15,1,0,0,0,2,22,1,0,0,0,4,24,1,0,0,0,6,60,1,0,0,0,
			8,62,1,0,0,0,10,64,1,0,0,0,12,14,3,2,1,0,13,12,1,0,0,0,14,17,1,0,0,0,
			15,13,1,0,0,0,15,16,1,0,0,0,16,18,1,0,0,0,17,15,1,0,0,0,18,19,5,0,0,1,
			19,1,1,0,0,0,20,23,5,1,0,0,21,23,3,4,2,0,22,20,1,0,0,0,22,21,1,0,0,0,
			23,3,1,0,0,0,24,25,5,2,0,0,25,39,5,4,0,0,26,28,5,6,0,0,27,29,3,6,3,0,
			28,27,1,0,0,0,28,29,1,0,0,0,29,31,1,0,0,0,30,32,3,8,4,0,31,30,1,0,0,0,
			31,32,1,0,0,0,32,36,1,0,0,0,33,35,3,10,5,0,34,33,1,0,0,0,35,38,1,0,0,
			0,36,34,1,0,0,0,36,37,1,0,0,0,37,40,1,0,0,0,38,36,1,0,0,0,39,26,1,0,0,
			0,39,40,1,0,0,0,40,41,1,0,0,0,41,42,5,3,0,0,42,5,1,0,0,0,43,45,5,8,0,
			0,44,46,5,9,0,0,45,44,1,0,0,0,45,46,1,0,0,0,46,49,1,0,0,0,47,48,5,7,0,
			0,48,50,3,6,3,0,49,47,1,0,0,0,49,50,1,0,0,0,50,61,1,0,0,0,51,52,4,3,0,
			1,52,55,5,9,0,0,53,54,5,7,0,0,54,56,3,6,3,0,55,53,1,0,0,0,55,56,1,0,0,
			0,56,61,1,0,0,0,57,58,4,3,1,1,58,59,5,7,0,0,59,61,3,6,3,0,60,43,1,0,0,
			0,60,51,1,0,0,0,60,57,1,0,0,0,61,7,1,0,0,0,62,63,7,0,0,0,63,9,1,0,0,0,
			64,66,5,11,0,0,65,67,3,8,4,0,66,65,1,0,0,0,66,67,1,0,0,0,67,11,1,0,0,
			0,11,15,22,28,31,36,39,45,49,55,60,66
		};

		public static readonly ATN _ATN =new ATNDeserializer().Deserialize(_serializedATN);

		public DynamicTextParser(ITokenStream input) : this(input, Console.Out, Console.Error) { }

		public DynamicTextParser(ITokenStream input, System.IO.TextWriter output, System.IO.TextWriter errorOutput)
		: base(input, output, errorOutput)
		{
			Interpreter = new Antlr4.Runtime.Atn.ParserATNSimulator(this, _ATN, decisionToDFA, sharedContextCache);
		}
		[RuleVersion(0)]
		public DynamicTextContext dynamicText() {
			var localCtx = new DynamicTextContext(Context, State);
			EnterRule(localCtx, 0, RULE_dynamicText);
			int _la;
			try {
				EnterOuterAlt(localCtx, 1);
				State = 15;
				ErrorHandler.Sync(this);
				_la = TokenStream.LA(1);
				while (_la==TEXT || _la==EXPRESSION_START) {
					State = 12;
					atom();
					State = 17;
					ErrorHandler.Sync(this);
					_la = TokenStream.LA(1);
				}
				State = 18;
				Match(Eof);
			}
			catch (RecognitionException ce) {
				localCtx.exception = ce;
				ErrorHandler.ReportError(this, ce);
				ErrorHandler.Recover(this, ce);
			}
			finally {
				ExitRule();
			}
			return localCtx;
		}

		[RuleVersion(0)]
		public AtomContext atom() {
			var localCtx = new AtomContext(Context, State);
			EnterRule(localCtx, 2, RULE_atom);
			try {
				State = 22;
				ErrorHandler.Sync(this);
				switch (TokenStream.LA(1)) {
				case TEXT:
					EnterOuterAlt(localCtx, 1);
					{
					State = 20;
					Match(TEXT);
					}
					break;
				case EXPRESSION_START:
					EnterOuterAlt(localCtx, 2);
					{
					State = 21;
					expression();
					}
					break;
				default:
					throw new NoViableAltException(this);
				}
			}
			catch (RecognitionException ce) {
				localCtx.exception = ce;
				ErrorHandler.ReportError(this, ce);
				ErrorHandler.Recover(this, ce);
			}
			finally {
				ExitRule();
			}
			return localCtx;
		}

		[RuleVersion(0)]
		public ExpressionContext expression() {
			var localCtx = new ExpressionContext(Context, State);
			EnterRule(localCtx, 4, RULE_expression);
			int _la;
			try {
				EnterOuterAlt(localCtx, 1);
				{
				State = 24;
				Match(EXPRESSION_START);
				State = 25;
				Match(EXPRESSION_TYPE);
				State = 39;
				ErrorHandler.Sync(this);
				_la = TokenStream.LA(1);
				if (_la==EXPRESSIONVALUESTART_WS) {
					{
					State = 26;
					Match(EXPRESSIONVALUESTART_WS);
					State = 28;
					ErrorHandler.Sync(this);
					switch ( Interpreter.AdaptivePredict(TokenStream,2,Context) ) {
					case 1:
						{
						State = 27;
						property(true);
						}
						break;
					}
					State = 31;
					ErrorHandler.Sync(this);
					_la = TokenStream.LA(1);
					if (_la==ARGUMENT || _la==QUOTED_ARGUMENT) {
						{
						State = 30;
						parameter();
						}
					}

					State = 36;
					ErrorHandler.Sync(this);
					_la = TokenStream.LA(1);
					while (_la==PARAMETERNAME) {
						{
						{
						State = 33;
						namedParameter();
						}
						}
						State = 38;
						ErrorHandler.Sync(this);
						_la = TokenStream.LA(1);
					}
					}
				}

				State = 41;
				Match(EXPRESSION_END);
				}
			}
			catch (RecognitionException ce) {
				localCtx.exception = ce;
				ErrorHandler.ReportError(this, ce);
				ErrorHandler.Recover(this, ce);
			}
			finally {
				ExitRule();
			}
			return localCtx;
		}

		[RuleVersion(0)]
		public PropertyContext property(bool root) {
			var localCtx = new PropertyContext(Context, State, root);
			EnterRule(localCtx, 6, RULE_property);
			int _la;
			try {
				State = 60;
				ErrorHandler.Sync(this);
				switch ( Interpreter.AdaptivePredict(TokenStream,9,Context) ) {
				case 1:
					EnterOuterAlt(localCtx, 1);
					{
					State = 43;
					Match(PROPERTY);
					State = 45;
					ErrorHandler.Sync(this);
					_la = TokenStream.LA(1);
					if (_la==INDEX) {
						{
						State = 44;
						Match(INDEX);
						}
					}

					State = 49;
					ErrorHandler.Sync(this);
					_la = TokenStream.LA(1);
					if (_la==DOT) {
						{
						State = 47;
						Match(DOT);
						State = 48;
						property(false);
						}
					}

					}
					break;
				case 2:
					EnterOuterAlt(localCtx, 2);
					{
					State = 51;
					if (!(localCtx.root)) throw new FailedPredicateException(this, "$ctx.root");
					State = 52;
					Match(INDEX);
					State = 55;
					ErrorHandler.Sync(this);
					_la = TokenStream.LA(1);
					if (_la==DOT) {
						{
						State = 53;
						Match(DOT);
						State = 54;
						property(false);
						}
					}

					}
					break;
				case 3:
					EnterOuterAlt(localCtx, 3);
					{
					State = 57;
					if (!(localCtx.root)) throw new FailedPredicateException(this, "$ctx.root");
					State = 58;
					Match(DOT);
					State = 59;
					property(false);
					}
					break;
				}
			}
			catch (RecognitionException ce) {
				localCtx.exception = ce;
				ErrorHandler.ReportError(this, ce);
				ErrorHandler.Recover(this, ce);
			}
			finally {
				ExitRule();
			}
			return localCtx;
		}

		[RuleVersion(0)]
		public ParameterContext parameter() {
			var localCtx = new ParameterContext(Context, State);
			EnterRule(localCtx, 8, RULE_parameter);
			int _la;
			try {
				EnterOuterAlt(localCtx, 1);
				{
				State = 62;
				_la = TokenStream.LA(1);
				if ( !(_la==ARGUMENT || _la==QUOTED_ARGUMENT) ) {
				ErrorHandler.RecoverInline(this);
				}
				else {
					ErrorHandler.ReportMatch(this);
				    Consume();
				}
				}
			}
			catch (RecognitionException ce) {
				localCtx.exception = ce;
				ErrorHandler.ReportError(this, ce);
				ErrorHandler.Recover(this, ce);
			}
			finally {
				ExitRule();
			}
			return localCtx;
		}

		[RuleVersion(0)]
		public NamedParameterContext namedParameter() {
			var localCtx = new NamedParameterContext(Context, State);
			EnterRule(localCtx, 10, RULE_namedParameter);
			int _la;
			try {
				EnterOuterAlt(localCtx, 1);
				{
				State = 64;
				Match(PARAMETERNAME);
				State = 66;
				ErrorHandler.Sync(this);
				_la = TokenStream.LA(1);
				if (_la==ARGUMENT || _la==QUOTED_ARGUMENT) {
					{
					State = 65;
					parameter();
					}
				}

				}
			}
			catch (RecognitionException ce) {
				localCtx.exception = ce;
				ErrorHandler.ReportError(this, ce);
				ErrorHandler.Recover(this, ce);
			}
			finally {
				ExitRule();
			}
			return localCtx;
		}

		public override bool Sempred(RuleContext _localctx, int ruleIndex, int predIndex) {
			switch (ruleIndex) {
			case 3: return property_sempred((PropertyContext)_localctx, predIndex);
			}
			return true;
		}
		private bool property_sempred(PropertyContext _localctx, int predIndex) {
			switch (predIndex) {
			case 0: return _localctx.root;
			case 1: return _localctx.root;
			}
			return true;
		}

		public class DynamicTextContext : ParserRuleContext {
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode Eof() { return GetToken(DynamicTextParser.Eof, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public AtomContext[] atom() {
				return GetRuleContexts<AtomContext>();
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public AtomContext atom(int i) {
				return GetRuleContext<AtomContext>(i);
			}
			public DynamicTextContext(ParserRuleContext parent, int invokingState)
				: base(parent, invokingState)
			{
			}
			public override int RuleIndex { get { return RULE_dynamicText; } }
			[System.Diagnostics.DebuggerNonUserCode]
			public override void EnterRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.EnterDynamicText(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override void ExitRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.ExitDynamicText(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
				IDynamicTextParserVisitor<TResult> typedVisitor = visitor as IDynamicTextParserVisitor<TResult>;
				if (typedVisitor != null) return typedVisitor.VisitDynamicText(this);
				else return visitor.VisitChildren(this);
			}
		}

		public class AtomContext : ParserRuleContext {
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode TEXT() { return GetToken(DynamicTextParser.TEXT, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ExpressionContext expression() {
				return GetRuleContext<ExpressionContext>(0);
			}
			public AtomContext(ParserRuleContext parent, int invokingState)
				: base(parent, invokingState)
			{
			}
			public override int RuleIndex { get { return RULE_atom; } }
			[System.Diagnostics.DebuggerNonUserCode]
			public override void EnterRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.EnterAtom(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override void ExitRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.ExitAtom(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
				IDynamicTextParserVisitor<TResult> typedVisitor = visitor as IDynamicTextParserVisitor<TResult>;
				if (typedVisitor != null) return typedVisitor.VisitAtom(this);
				else return visitor.VisitChildren(this);
			}
		}

		public class ExpressionContext : ParserRuleContext {
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode EXPRESSION_START() { return GetToken(DynamicTextParser.EXPRESSION_START, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode EXPRESSION_TYPE() { return GetToken(DynamicTextParser.EXPRESSION_TYPE, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode EXPRESSION_END() { return GetToken(DynamicTextParser.EXPRESSION_END, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode EXPRESSIONVALUESTART_WS() { return GetToken(DynamicTextParser.EXPRESSIONVALUESTART_WS, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public PropertyContext property() {
				return GetRuleContext<PropertyContext>(0);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public ParameterContext parameter() {
				return GetRuleContext<ParameterContext>(0);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public NamedParameterContext[] namedParameter() {
				return GetRuleContexts<NamedParameterContext>();
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public NamedParameterContext namedParameter(int i) {
				return GetRuleContext<NamedParameterContext>(i);
			}
			public ExpressionContext(ParserRuleContext parent, int invokingState)
				: base(parent, invokingState)
			{
			}
			public override int RuleIndex { get { return RULE_expression; } }
			[System.Diagnostics.DebuggerNonUserCode]
			public override void EnterRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.EnterExpression(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override void ExitRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.ExitExpression(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
				IDynamicTextParserVisitor<TResult> typedVisitor = visitor as IDynamicTextParserVisitor<TResult>;
				if (typedVisitor != null) return typedVisitor.VisitExpression(this);
				else return visitor.VisitChildren(this);
			}
		}

		public class PropertyContext : ParserRuleContext {
			public bool root;
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode PROPERTY() { return GetToken(DynamicTextParser.PROPERTY, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode INDEX() { return GetToken(DynamicTextParser.INDEX, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode DOT() { return GetToken(DynamicTextParser.DOT, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public PropertyContext property() {
				return GetRuleContext<PropertyContext>(0);
			}
			public PropertyContext(ParserRuleContext parent, int invokingState)
				: base(parent, invokingState)
			{
			}
			public PropertyContext(ParserRuleContext parent, int invokingState, bool root)
				: base(parent, invokingState)
			{
				this.root = root;
			}
			public override int RuleIndex { get { return RULE_property; } }
			[System.Diagnostics.DebuggerNonUserCode]
			public override void EnterRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.EnterProperty(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override void ExitRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.ExitProperty(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
				IDynamicTextParserVisitor<TResult> typedVisitor = visitor as IDynamicTextParserVisitor<TResult>;
				if (typedVisitor != null) return typedVisitor.VisitProperty(this);
				else return visitor.VisitChildren(this);
			}
		}

		public class ParameterContext : ParserRuleContext {
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode ARGUMENT() { return GetToken(DynamicTextParser.ARGUMENT, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode QUOTED_ARGUMENT() { return GetToken(DynamicTextParser.QUOTED_ARGUMENT, 0); }
			public ParameterContext(ParserRuleContext parent, int invokingState)
				: base(parent, invokingState)
			{
			}
			public override int RuleIndex { get { return RULE_parameter; } }
			[System.Diagnostics.DebuggerNonUserCode]
			public override void EnterRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.EnterParameter(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override void ExitRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.ExitParameter(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
				IDynamicTextParserVisitor<TResult> typedVisitor = visitor as IDynamicTextParserVisitor<TResult>;
				if (typedVisitor != null) return typedVisitor.VisitParameter(this);
				else return visitor.VisitChildren(this);
			}
		}

		public class NamedParameterContext : ParserRuleContext {
			[System.Diagnostics.DebuggerNonUserCode]
			public ITerminalNode PARAMETERNAME() { return GetToken(DynamicTextParser.PARAMETERNAME, 0); }
			[System.Diagnostics.DebuggerNonUserCode]
			public ParameterContext parameter() {
				return GetRuleContext<ParameterContext>(0);
			}
			public NamedParameterContext(ParserRuleContext parent, int invokingState)
				: base(parent, invokingState)
			{
			}
			public override int RuleIndex { get { return RULE_namedParameter; } }
			[System.Diagnostics.DebuggerNonUserCode]
			public override void EnterRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.EnterNamedParameter(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override void ExitRule(IParseTreeListener listener) {
				IDynamicTextParserListener typedListener = listener as IDynamicTextParserListener;
				if (typedListener != null) typedListener.ExitNamedParameter(this);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			public override TResult Accept<TResult>(IParseTreeVisitor<TResult> visitor) {
				IDynamicTextParserVisitor<TResult> typedVisitor = visitor as IDynamicTextParserVisitor<TResult>;
				if (typedVisitor != null) return typedVisitor.VisitNamedParameter(this);
				else return visitor.VisitChildren(this);
			}
		}
	}
} // namespace ZallaRen.Analytics.DynamicText
