// Tokens of the formula language. Series names are written as plain identifiers
// (ih:mb:provider:collection:series) or in double quotes with backslash escapes (Identifier.Quote);
// macros start with '#'; a revision follows a series name in braces, as Identifier.CreateSeriesExpression
// writes it with Revision.ToShortString: {3}, {2020-01-31+1}, {2020-01-31 10:30+2, -1}, {Now, -2}, {Doc}.
// Generated C# (FormulaLanguageLexer.cs, FormulaLanguageParser.cs), from this folder:
//   npx antlr-ng -Dlanguage=CSharp -l false -v false -p ZallaRen.DataSeries.FormulaLanguage -o . FormulaLanguageLexer.g4 FormulaLanguageParser.g4
// The listener and visitor interfaces are the first commit's and are not generated.
lexer grammar FormulaLanguageLexer;

LPAREN          : '(' ;
RPAREN          : ')' ;
COMMA           : ',' ;
SEMICOLON       : ';' ;
PLUS            : '+' ;
MINUS           : '-' ;
TIMES           : '*' ;
DIVIDE          : '/' ;
EQUAL           : '==' ;
NOTEQUAL        : '!=' | '<>' ;
LESSOREQUAL     : '<=' ;
GREATEROREQUAL  : '>=' ;
LESS            : '<' ;
GREATER         : '>' ;
AND             : '&&' ;
OR              : '||' ;
NOT             : '!' ;
ASSIGN          : '=' ;
LBRACE          : '{' -> pushMode(REVISION) ;

NUMBER          : DIGIT+ ('.' DIGIT+)? ([eE] [+-]? DIGIT+)?
                | '.' DIGIT+ ([eE] [+-]? DIGIT+)?
                ;
MACRONAME       : '#' [a-zA-Z0-9_:.]+ ;
IDENTIFIER      : [a-zA-Z@_] [a-zA-Z0-9_:.]* ;
STRING          : '"' ('\\' . | ~["\\\r\n])* '"' ;

WS              : [ \t\r\n]+ -> skip ;

fragment DIGIT  : [0-9] ;

mode REVISION;

RBRACE          : '}' -> popMode ;
DIGITS          : [0-9]+ ;
REV_PLUS        : '+' ;
REV_MINUS       : '-' ;
COLON           : ':' ;
REV_COMMA       : ',' ;
NOW             : [Nn][Oo][Ww] ;
DOC             : [Dd][Oo][Cc] ;
REV_WS          : [ \t]+ -> skip ;
