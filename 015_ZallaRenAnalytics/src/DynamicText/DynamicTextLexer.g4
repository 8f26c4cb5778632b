/*
 * The lexer of dynamic texts such as "Title {s .Name[0] -p \" [\" -s ] -m} of {c AutomaticTitle}".
 * The parser (DynamicTextParser.cs, made by ANTLR 4.13 from DynamicTextParser.g4) is checked in;
 * this lexer is written from its token names and from the code that reads the tokens, and keeps
 * the parser's token numbers. Generate the C# with the npm package antlr-ng:
 *   antlr-ng -Dlanguage=CSharp --package ZallaRen.Analytics.DynamicText -l false DynamicTextLexer.g4
 */
lexer grammar DynamicTextLexer;

// Plain text; "{{" stands for "{" (ParsedText turns it back).
TEXT             : ('{{' | ~'{')+;
EXPRESSION_START : '{' -> pushMode(EXPRESSION);

mode EXPRESSION;
EXPRESSION_END   : '}' -> popMode;
// The expression type: c (document), s (series metadata), v (variable).
EXPRESSION_TYPE  : [a-zA-Z]+ -> mode(EXPRESSIONVALUESTART);
EXPRESSION_WS    : [ \t\r\n]+ -> skip;

mode EXPRESSIONVALUESTART;
EXPRESSIONVALUESTART_WS : [ \t\r\n]+ -> mode(EXPRESSIONVALUE);
VALUESTART_END          : '}' -> type(EXPRESSION_END), popMode;

// The property: Name, Name[index], .Name, [index], chained with dots.
mode EXPRESSIONVALUE;
DOT              : '.';
PROPERTY         : [\p{L}\p{N}_]+;
INDEX            : '[' ~[\]}]* ']';
EXPRESSIONVALUE_PARAMETERSTART : [ \t\r\n]+ -> skip, mode(EXPRESSIONPARAMETERS);
VALUE_PARAMETERNAME    : '-' [a-zA-Z]+ -> type(PARAMETERNAME), mode(EXPRESSIONPARAMETERS);
VALUE_QUOTED_ARGUMENT  : '"' ('\\' . | ~["\\])* '"' -> type(QUOTED_ARGUMENT), mode(EXPRESSIONPARAMETERS);
VALUE_END              : '}' -> type(EXPRESSION_END), popMode;

// Parameters: a format, then named ones such as -p " [" -s ] -m.
mode EXPRESSIONPARAMETERS;
PARAMETERNAME    : '-' [a-zA-Z]+;
ARGUMENT         : ~[ \t\r\n"}\-] ~[ \t\r\n}]*;
QUOTED_ARGUMENT  : '"' ('\\' . | ~["\\])* '"';
EXPRESSIONPARAMETERS_WS : [ \t\r\n]+ -> skip;
PARAMETERS_END   : '}' -> type(EXPRESSION_END), popMode;
