// The formula language: optional declarations, each ending in ';', then one expression.
//   growth(x) = (x - Lag(x, 1)) / Lag(x, 1) * 100;
//   base = usgdp{2020-01-31+1};
//   growth(usgdp) - growth(base)
// Binary operators bind, from tightest: * /, + -, < <= > >=, == != <>, &&, ||; they map to the
// Internal built-in functions (Multiply, Add, Less, Equal, And, Or ...), the unary ones to Negate
// and Not. C# is generated from this file with antlr-ng (see README).
parser grammar FormulaLanguageParser;

options { tokenVocab = FormulaLanguageLexer; }

formula
    : declarations expression EOF
    ;

singleFunctionDeclaration
    : functionDeclaration SEMICOLON? EOF
    ;

declarations
    : declaration*
    ;

expression
    : binaryOperation
    ;

declaration
    : (functionDeclaration | variableDeclaration) SEMICOLON
    ;

functionDeclaration
    : functionName LPAREN (functionParameter (COMMA functionParameter)*)? RPAREN ASSIGN expression
    ;

functionParameter
    : IDENTIFIER
    ;

variableDeclaration
    : identifier ASSIGN expression
    ;

call
    : functionName LPAREN (expression (COMMA expression)*)? RPAREN
    ;

unaryOperation
    : operator = (MINUS | NOT) (call | unaryOperation | macro | constant | nested)
    ;

macro
    : MACRONAME (LPAREN ((nestedMacro | macroIdentifier | macroQuotedIdentifier | macroNumber) (COMMA (nestedMacro | macroIdentifier | macroQuotedIdentifier | macroNumber))*)? RPAREN)?
    ;

constant
    : (identifier | quotedIdentifier) revision?
    | number
    ;

binaryOperation
    : (call | unaryOperation | macro | constant | nested)
    | binaryOperation operator = (TIMES | DIVIDE) binaryOperation
    | binaryOperation operator = (PLUS | MINUS) binaryOperation
    | binaryOperation operator = (LESS | LESSOREQUAL | GREATER | GREATEROREQUAL) binaryOperation
    | binaryOperation operator = (EQUAL | NOTEQUAL) binaryOperation
    | binaryOperation operator = AND binaryOperation
    | binaryOperation operator = OR binaryOperation
    ;

nested
    : LPAREN expression RPAREN
    ;

functionName
    : IDENTIFIER
    ;

identifier
    : IDENTIFIER
    ;

quotedIdentifier
    : STRING
    ;

number
    : NUMBER
    ;

nestedMacro
    : macro
    ;

macroIdentifier
    : IDENTIFIER
    ;

macroQuotedIdentifier
    : STRING
    ;

macroNumber
    : MINUS? NUMBER
    ;

revision
    : LBRACE (release | vintageDate | vintageNow | vintageDoc) RBRACE
    ;

release
    : DIGITS
    ;

vintageDate
    : four_digits REV_MINUS two_digits REV_MINUS two_digits (two_digits COLON two_digits (COLON two_digits)?)? offset? relativeOffset?
    ;

vintageNow
    : NOW relativeOffset?
    ;

vintageDoc
    : DOC relativeOffset?
    ;

relativeOffset
    : REV_COMMA (REV_PLUS | REV_MINUS)? DIGITS
    ;

four_digits
    : DIGITS
    ;

two_digits
    : DIGITS
    ;

offset
    : (REV_PLUS | REV_MINUS) DIGITS (COLON two_digits)?
    ;
