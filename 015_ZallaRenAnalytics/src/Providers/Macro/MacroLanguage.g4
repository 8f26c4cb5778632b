/*
 * The macro language: modules of typed functions that build documents and entities.
 * Written from IMacroLanguageVisitor, MacroLanguageBaseVisitor and the visitors that walk the tree
 * (Visitors/*.cs). Generate the C# with the npm package antlr-ng:
 *   antlr-ng -Dlanguage=CSharp --package ZallaRen.Analytics.Providers.Macro --no-visitor --no-listener MacroLanguage.g4
 * The visitor interface and base visitor are checked in beside it and are not generated again.
 *
 * Example:
 *   from System.EntityTypes import TimeSeries;
 *   int Twice(int x) { return x + x; }
 *
 * The token numbers 13 and 16 to 20 of the built-in type keywords are fixed: DeclarationsVisitor
 * names them by number, so the twelve tokens before BOOL keep their place.
 */
grammar MacroLanguage;

macro
    : (importDeclaration | functionDeclaration)* EOF
    ;

// from System.Document import DocumentBuilder, Analyses.Arithmetic as Arithmetic;
importDeclaration
    : FROM store (DOT IDENTIFIER)* IMPORT importItem (COMMA importItem)* SEMI
    ;

store
    : IDENTIFIER
    ;

importItem
    : IDENTIFIER (DOT IDENTIFIER)* alias?
    ;

alias
    : AS IDENTIFIER
    ;

// A function without a return type is declared void.
functionDeclaration
    : (fullType | VOID) name=IDENTIFIER LPAREN parameterList? RPAREN functionBody
    ;

fullType
    : type listSpecifier?
    ;

type
    : builtinType
    | definedType
    ;

builtinType
    : BOOL
    | INT
    | DOUBLE
    | STRING
    | DATE
    | DATETIME
    ;

definedType
    : IDENTIFIER (DOT IDENTIFIER)*
    ;

listSpecifier
    : LBRACK RBRACK
    ;

parameterList
    : parameter (COMMA parameter)*
    ;

parameter
    : fullType IDENTIFIER
    ;

argumentList
    : argument (COMMA argument)*
    ;

// An argument that is a type and no expression leaves a hole: the call then gives a function
// that takes the missing values.
argument
    : expression
    | fullType
    ;

functionBody
    : block
    ;

block
    : LBRACE statement* RBRACE
    ;

statement
    : block
    | regularStatement SEMI
    | returnStatement
    | errorStatement
    | ifStatement
    ;

regularStatement
    : declaration
    | propertyAssignment
    | variableAssignment
    | expression
    ;

returnStatement
    : RETURN expression? SEMI
    ;

errorStatement
    : ERROR expression SEMI
    ;

ifStatement
    : IF LPAREN expression RPAREN statement (ELSE statement)?
    ;

declaration
    : (VAR | fullType) IDENTIFIER (ASSIGN (expression | NULL))?
    ;

propertyAssignment
    : expression DOT IDENTIFIER ASSIGN (expression | NULL)
    ;

variableAssignment
    : IDENTIFIER ASSIGN (expression | NULL)
    ;

expression
    : LPAREN expression RPAREN                                          # Nested
    | (booleanLiteral | stringLiteral | integerLiteral | doubleLiteral) # Constant
    | type LBRACK RBRACK LBRACE argumentList? RBRACE                    # ListCreate
    | EXISTS LPAREN expression RPAREN                                   # ExistsOperation
    | (builtinType | IDENTIFIER) LPAREN argumentList? RPAREN            # call
    | (builtinType | IDENTIFIER)                                        # Access
    | expression DOT IDENTIFIER LPAREN argumentList? RPAREN             # memberCall
    | expression DOT (IDENTIFIER | STRING_LITERAL)                      # MemberAccess
    | op=NOT expression                                                 # unaryOperation
    | expression op=(PLUS | MINUS) expression                           # BinaryOperation
    | expression op=(LT | LE | GT | GE) expression                      # BinaryOperation
    | expression op=(EQ | NEQ) expression                               # BinaryOperation
    | expression op=AND expression                                      # BinaryOperation
    | expression op=OR expression                                       # BinaryOperation
    ;

booleanLiteral
    : TRUE
    | FALSE
    ;

stringLiteral
    : STRING_LITERAL
    ;

integerLiteral
    : INTEGER_LITERAL
    ;

doubleLiteral
    : DOUBLE_LITERAL
    ;

// Tokens 1 to 12.
FROM     : 'from';
IMPORT   : 'import';
AS       : 'as';
VOID     : 'void';
VAR      : 'var';
NULL     : 'null';
RETURN   : 'return';
ERROR    : 'error';
IF       : 'if';
ELSE     : 'else';
EXISTS   : 'exists';
SEMI     : ';';

// Tokens 13 to 20.
BOOL     : 'bool';
TRUE     : 'true';
FALSE    : 'false';
INT      : 'int';
DOUBLE   : 'double';
STRING   : 'string';
DATE     : 'date';
DATETIME : 'datetime';

LPAREN   : '(';
RPAREN   : ')';
LBRACE   : '{';
RBRACE   : '}';
LBRACK   : '[';
RBRACK   : ']';
COMMA    : ',';
DOT      : '.';
ASSIGN   : '=';
OR       : '||';
AND      : '&&';
EQ       : '==';
NEQ      : '!=';
LE       : '<=';
GE       : '>=';
LT       : '<';
GT       : '>';
PLUS     : '+';
MINUS    : '-';
NOT      : '!';

DOUBLE_LITERAL  : [0-9]+ '.' [0-9]+;
INTEGER_LITERAL : [0-9]+;
STRING_LITERAL  : '"' ('\\' . | ~["\\\r\n])* '"';
IDENTIFIER      : [a-zA-Z_] [a-zA-Z_0-9]*;

WS            : [ \t\r\n]+ -> skip;
LINE_COMMENT  : '//' ~[\r\n]* -> skip;
BLOCK_COMMENT : '/*' .*? '*/' -> skip;
