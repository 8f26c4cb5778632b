/*
 * A macro call used as a series name, e.g. #pergdp(uscpi, "ih:mb:my series", 4).
 * Written from the code that walks its trees (Identifier.Normalize, MacroUtilities). Generate the
 * C# with the npm package antlr-ng:
 *   antlr-ng -Dlanguage=CSharp --package ZallaRen.Common.Entities.Macro --generate-listener false MacroCall.g4
 *
 * The macro name keeps its '#'. An argument is a macro call, a quoted identifier (escaped as
 * Identifier.Quote does it), a number, or an identifier that Identifier.Quote leaves unquoted.
 */
grammar MacroCall;

reference
    : value EOF
    ;

singleMacro
    : MACRONAME LPAREN (value (COMMA value)*)? RPAREN EOF
    ;

value
    : MACRONAME LPAREN (value (COMMA value)*)? RPAREN # Macro
    | STRING                                          # QuotedIdentifier
    | NUMBER                                          # Number
    | ID                                              # Identifier
    ;

LPAREN    : '(';
RPAREN    : ')';
COMMA     : ',';
MACRONAME : '#' [a-zA-Z_] [a-zA-Z0-9_.]*;
STRING    : '"' ('\\' . | ~["\\])* '"';
NUMBER    : '-'? [0-9]+ ('.' [0-9]+)? ([eE] [+-]? [0-9]+)?;
ID        : [a-zA-Z] [a-zA-Z0-9_:.]*;

WS        : [ \t\r\n]+ -> skip;
