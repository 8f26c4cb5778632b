/*
 * Builds the formula language's table of built-in functions by filling a caller-supplied
 * dictionary that maps a FunctionSignature to a list of BuiltInFormulaFunction entries. Each entry
 * wraps a delegate that unpacks a positional object array, casts each slot and forwards it to a
 * FormulaFunctions method. The entry also carries a scalar-or-vector flag, a variadic flag, the
 * declared parameter types, the return type, the name, definition text, description, group, alias
 * and parameter reference text. Each entry is handed to AddFunction with two trailing booleans.
 * Many names are registered as a scalar overload on ObservationValue and a vector overload on
 * IObservationValueVector.
 */
using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    /// <summary>
    /// Represents a container of built-in functions, with strong typing for core functions.
    /// </summary>
    public partial class BuiltInFunctionProvider : IBuiltInFunctionProvider
    {
        /// <summary>
        /// Static and private, so it reads no instance state and changes only the dictionary passed
        /// in, through AddFunction. Because each key holds a list, several entries can share one
        /// signature. Across the entries below the delegate's args array has one layout. When the
        /// variadic flag is true, slot 0 holds an IFunctionEvaluationContext and the declared
        /// parameters follow it. When the vector flag is true, two ints come after the declared
        /// parameters. For example, a vector, variadic entry with three declared parameters reads
        /// six slots: context, three vectors, then two ints.
        /// </summary>
        private static void PopulateFunctions(Dictionary<FunctionSignature, List<BuiltInFormulaFunction>> functions)
        {
            // Scalar Add: both declared parameters are Number and are cast to ObservationValue
            // from args[0] and args[1]. There is no context slot and no trailing ints, so the
            // array holds exactly two values. Its trailing flags are true, true, which matches the
            // rest of the Internal group; most entries outside that group pass false, false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Add((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Add", // function name
                "Add(value1, value2)", // function definition
                "Returns the sum of two values", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector twin of Add under the same name and definition text. The two declared Vector
            // parameters arrive as IObservationValueVector in args[0] and args[1], and the two
            // ints in args[2] and args[3] are passed straight through. A call with two series
            // therefore fills four slots. The return type is Vector rather than Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Add((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Add", // function name
                "Add(value1, value2)", // function definition
                "Returns the sum of two values", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Subtract uses the same layout as scalar Add. Order matters because args[0] is
            // the minuend and args[1] is the subtrahend: Subtract(5, 3) passes 5 first and 3
            // second to FormulaFunctions.Subtract. The entry is in the Internal group with flags
            // true, true.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Subtract((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Subtract", // function name
                "Subtract(value1, value2)", // function definition
                "Returns the difference of two values", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Subtract keeps the operand order of the scalar entry: value1 is args[0] and
            // value2 is args[1], both cast to IObservationValueVector. The ints at args[2] and
            // args[3] follow the two declared parameters because the vector flag is true and the
            // variadic flag is false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Subtract((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Subtract", // function name
                "Subtract(value1, value2)", // function definition
                "Returns the difference of two values", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Multiply. Both Number parameters are unpacked as ObservationValue from the
            // first two slots. Null handling is left entirely to FormulaFunctions.Multiply, since
            // nothing in this delegate inspects the values before forwarding them.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Multiply((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Multiply", // function name
                "Multiply(value1, value2)", // function definition
                "Returns the product of two values", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Multiply: two IObservationValueVector operands, then the two pass-through
            // ints, four slots in all. Apart from the delegate, the parameter types and the return
            // type, its metadata strings are the same as those of the scalar entry above.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Multiply((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Multiply", // function name
                "Multiply(value1, value2)", // function definition
                "Returns the product of two values", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Divide forwards args[0] as the dividend and args[1] as the divisor without
            // checking either. Any zero-divisor or null outcome is decided inside
            // FormulaFunctions.Divide, not by this registration.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Divide((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Divide", // function name
                "Divide(value1, value2)", // function definition
                "Returns the division of one value by another", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Divide: dividend series in args[0], divisor series in args[1], then the two
            // ints in args[2] and args[3]. As with the other Internal vector operators, the
            // variadic flag is false, so slot 0 holds a series and not a context.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Divide((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Divide", // function name
                "Divide(value1, value2)", // function definition
                "Returns the division of one value by another", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Negate is unary. Its declared parameter list has one Number, so the array
            // holds a single ObservationValue in args[0]. Its parameter reference describes one
            // value plus a returns line, separated by CRLF like the other references.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Negate((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Negate", // function name
                "Negate(value)", // function definition
                "Returns the negated value", // description
                "Internal", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Negate: one series in args[0] and the two ints in args[1] and args[2]. The
            // ints sit right after the single declared parameter, so for a unary vector entry they
            // occupy slots 1 and 2, not 2 and 3.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Negate((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Negate", // function name
                "Negate(value)", // function definition
                "Returns the negated value", // description
                "Internal", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Greater. Although the description speaks of True and False, the declared
            // return type is Number, so comparison results move through the formula language as
            // numbers. Operands are args[0] and args[1] as ObservationValue.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Greater((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Greater", // function name
                "Greater(value1, value2)", // function definition
                "Returns True if the first value is greater than the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Greater compares two series and returns a Vector. It follows the four-slot
            // layout of the other binary vector operators: two IObservationValueVector values,
            // then two ints.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Greater((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Greater", // function name
                "Greater(value1, value2)", // function definition
                "Returns True if the first value is greater than the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar GreaterOrEqual. Its layout matches scalar Greater: two ObservationValue slots
            // and a Number result. Operand order decides the direction of the test, with args[0]
            // as the left side.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.GreaterOrEqual((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "GreaterOrEqual", // function name
                "GreaterOrEqual(value1, value2)", // function definition
                "Returns True if the first value is greater than or equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector GreaterOrEqual: the left series is args[0], the right series is args[1], and
            // the ints are args[2] and args[3]. It is still in the Internal group with flags true,
            // true.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.GreaterOrEqual((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "GreaterOrEqual", // function name
                "GreaterOrEqual(value1, value2)", // function definition
                "Returns True if the first value is greater than or equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Less: args[0] is tested against args[1], and the result type is Number. Like
            // the other comparisons it has no context slot, because its variadic flag is false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Less((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Less", // function name
                "Less(value1, value2)", // function definition
                "Returns True if the first value is less than the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Less mirrors vector Greater with the operator reversed at the
            // FormulaFunctions level. The declared types are Vector, Vector and the return type is
            // Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Less((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Less", // function name
                "Less(value1, value2)", // function definition
                "Returns True if the first value is less than the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar LessOrEqual with two Number parameters unpacked from args[0] and args[1].
            // There is no alias, so null is passed in the alias position.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LessOrEqual((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "LessOrEqual", // function name
                "LessOrEqual(value1, value2)", // function definition
                "Returns True if the first value is less than or equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector LessOrEqual: four slots, two series and two ints. Its definition and
            // parameter reference text are identical to the scalar entry, so only the types and
            // the delegate set the two apart.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LessOrEqual((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "LessOrEqual", // function name
                "LessOrEqual(value1, value2)", // function definition
                "Returns True if the first value is less than or equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Equal. The two ObservationValue operands are forwarded unchanged. Any
            // tolerance or null comparison rules live in FormulaFunctions.Equal, not in this
            // entry.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Equal((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Equal", // function name
                "Equal(value1, value2)", // function definition
                "Returns True if the first value is equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Equal over two IObservationValueVector operands with the usual trailing ints
            // in args[2] and args[3]. The result is a Vector whose elements are the
            // per-observation outcomes returned by the callee.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Equal((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Equal", // function name
                "Equal(value1, value2)", // function definition
                "Returns True if the first value is equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar NotEqual: args[0] and args[1] as ObservationValue, returning Number. It
            // carries the same Internal flags, true, true, as the other operators registered
            // above.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NotEqual((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "NotEqual", // function name
                "NotEqual(value1, value2)", // function definition
                "Returns True if the first value is not equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector NotEqual with the standard binary vector layout of four slots. The definition
            // text, "NotEqual(value1, value2)", is shared with the scalar entry.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NotEqual((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "NotEqual", // function name
                "NotEqual(value1, value2)", // function definition
                "Returns True if the first value is not equal to the second value", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Not is unary. The single Number operand sits in args[0], and the returned
            // Number stands for the inverted truth value described in the description string.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Not((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Not", // function name
                "Not(value)", // function definition
                "Returns True if the value is False and False if the value is True", // description
                "Internal", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Not: one series in args[0] and the two ints in args[1] and args[2]. It is the
            // last unary operator in the Internal group; the later unary functions are registered
            // with flags false, false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Not((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Not", // function name
                "Not(value)", // function definition
                "Returns True if the value is False and False if the value is True", // description
                "Internal", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar And, binary: args[0] and args[1] as ObservationValue. The delegate receives
            // both operands already evaluated, so this registration does not short-circuit; any
            // short-circuit rule would have to sit elsewhere.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.And((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "And", // function name
                "And(value1, value2)", // function definition
                "Returns True if both values are True", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector And over two series and the two pass-through ints. Its group is Internal,
            // like the other logical operators, although IsNull and If further down are placed in
            // the Logical group.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.And((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "And", // function name
                "And(value1, value2)", // function definition
                "Returns True if both values are True", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar Or: two ObservationValue operands, Number result. As with And, both arguments
            // are already present in args when the delegate runs.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Or((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Or", // function name
                "Or(value1, value2)", // function definition
                "Returns True if any of the values are True", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Vector Or ends the Internal operator block. After this entry the trailing flags
            // change from true, true to false, false for ordinary user-facing functions.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Or((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Or", // function name
                "Or(value1, value2)", // function definition
                "Returns True if any of the values are True", // description
                "Internal", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                true, true, functions);

            // Scalar IsNull, first entry in the Logical group, with trailing flags false, false.
            // One Number operand is in args[0], and the Number result stands for True or False.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.IsNull((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "IsNull", // function name
                "IsNull(value)", // function definition
                "Returns True if a value is null and otherwise False", // description
                "Logical", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector IsNull: one series in args[0] and the two ints in args[1] and args[2]. It
            // returns a Vector, so the test is made across a whole series instead of on a single
            // value.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.IsNull((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "IsNull", // function name
                "IsNull(value)", // function definition
                "Returns True if a value is null and otherwise False", // description
                "Logical", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Null takes no declared parameters and its delegate ignores args, so any array,
            // including an empty one, yields FormulaFunctions.Null(). It is scalar and not
            // variadic, and its group is Math although IsNull is in Logical.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Null(),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                },
                EvaluationTypes.Number,
                "Null", // function name
               "Null()", // function definition
                "Returns the null value", // description
                "Math", // group
                null, // alias
                "returns a number"), // parameter reference
                false, false, functions);

            // Count(series) is flagged vector yet returns Number: one series goes in and one count
            // comes out. The array holds the series in args[0] and the ints in args[1] and
            // args[2]; no window value is present in this overload.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Count((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Count", // function name
                "Count(series)", // function definition
                "Returns the number of values that are True", // description
                "Logical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Count(series, window) adds a Number window, cast to ObservationValue from args[1].
            // The return type becomes Vector, giving one count per window position. The layout is
            // series, window, then two ints, four slots in all.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Count((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Count", // function name
                "Count(series, window)", // function definition
                "Returns the number of values that are True in a window of the specified length", // description
                "Logical", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Scalar If with three Number parameters: condition in args[0], the True branch in
            // args[1] and the False branch in args[2]. Both branch values are already in the array
            // when the delegate runs, so both have been produced before FormulaFunctions.If
            // chooses between them.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.If((ObservationValue)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "If", // function name
                "If(condition, value1, value2)", // function definition
                "Returns the first value if condition is True and the second value if it is False", // description
                "Logical", // group
                null, // alias
                "condition : a time series or a number\r\nvalue1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector If: three IObservationValueVector values in args[0] to args[2], then ints in
            // args[3] and args[4], five slots in all. The condition, the True series and the False
            // series keep the same order as in the scalar entry.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.If((IObservationValueVector)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "If", // function name
                "If(condition, value1, value2)", // function definition
                "Returns the first value if condition is True and the second value if it is False", // description
                "Logical", // group
                null, // alias
                "condition : a time series or a number\r\nvalue1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar IsForecast: one ObservationValue in args[0], returning a Number flag. It
            // pairs with FlagForecast further down, which sets the forecast marking that this
            // function reads, according to the two descriptions.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.IsForecast((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "IsForecast", // function name
                "IsForecast(value)", // function definition
                "Returns True if a value is a forecast and otherwise False", // description
                "Logical", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector IsForecast runs the test over a series: series in args[0], ints in args[1]
            // and args[2], and a Vector result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.IsForecast((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "IsForecast", // function name
                "IsForecast(value)", // function definition
                "Returns True if a value is a forecast and otherwise False", // description
                "Logical", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Counter() has no declared parameters but is flagged vector, so its array holds only
            // the two trailing ints in args[0] and args[1]. Its return type is ObservationVector,
            // a series of observation numbers, not plain values.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Counter((int)args[0], (int)args[1]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    
                },
                EvaluationTypes.ObservationVector,
                "Counter", // function name
                "Counter()", // function definition
                "Returns a series of all observation numbers", // description
                "Date and observation number", // group
                null, // alias
                "returns observation numbers"), // parameter reference
                false, false, functions);

            // Counter(series) puts the series in args[0], which moves the ints to args[1] and
            // args[2]. It also returns ObservationVector. Both Counter overloads are in the "Date
            // and observation number" group.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Counter((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationVector,
                "Counter", // function name
                "Counter(series)", // function definition
                "Returns a series of all observation numbers in the series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // At(series, observation) is flagged scalar although its first parameter is a Vector.
            // Because of that flag no trailing ints are appended, and the array is exactly
            // [series, observation], with the observation number cast to ObservationValue. It
            // returns a single Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.At((IObservationValueVector)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "At", // function name
                "At(series, observation)", // function definition
                "Returns the value in the series at the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nobservation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector At takes an ObservationVector as its second parameter, so each observation
            // number in that series is looked up. The layout is series, observation series, then
            // two ints, four slots, and the result is a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.At((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "At", // function name
                "At(series, observation)", // function definition
                "Returns the value in the series at the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nobservation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // CutStart takes the series in args[0] and a single ObservationNumber in args[1], cast
            // to ObservationValue, followed by the ints in args[2] and args[3]. The cut point is a
            // scalar even though the entry is flagged vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CutStart((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "CutStart", // function name
                "CutStart(series, observation)", // function definition
                "Returns a series without any observations before the specified observation number", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // CutEnd has the same four-slot layout as CutStart. The two differ only in the
            // FormulaFunctions method called and in the description, which sets the kept range
            // before the observation instead of from it.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CutEnd((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "CutEnd", // function name
                "CutEnd(series, observation)", // function definition
                "Returns a series of all observations before the specified observation number", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Cut takes two scalar ObservationNumber bounds in args[1] and args[2] after the
            // series, then two ints, five slots in all. Per its description the start bound is
            // inclusive and the end bound exclusive, so Cut(s, 10, 20) keeps observations 10
            // through 19.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Cut((IObservationValueVector)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "Cut", // function name
                "Cut(series, observationStart, observationEnd)", // function definition
                "Returns a series excluding observations before the specified start observation number and all observations starting with the specified end observation number", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nobservationStart : an observation number\r\nobservationEnd : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Trim has one series parameter and returns a Vector. The array is [series, int, int].
            // Which nulls are removed, only those at the two ends according to the description, is
            // decided in FormulaFunctions.Trim.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Trim((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Trim", // function name
                "Trim(series)", // function definition
                "Returns a series where any null values at the start or end have been excluded", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // First(series) reduces a series to one Number. It is flagged vector so that it
            // receives the two ints in args[1] and args[2] after the series in args[0].
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.First((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "First", // function name
                "First(series)", // function definition
                "Returns the first number of a series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // FirstValid has the same shape as First: one series, two ints, a Number result. The
            // description separates it from First by skipping null values.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FirstValid((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "FirstValid", // function name
                "FirstValid(series)", // function definition
                "Returns the first number of a series that is not null", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Last(series) is the end-of-series counterpart of First, with the same three-slot
            // layout and a Number return type.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Last((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Last", // function name
                "Last(series)", // function definition
                "Returns the last number of a series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // LastValid(series): like Last, but per the description it returns the last value that
            // is not null. The layout and the metadata group match its siblings.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LastValid((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "LastValid", // function name
                "LastValid(series)", // function definition
                "Returns the last number of a series that is not null", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // LastNonForecast(series) uses the same three-slot layout. Per its description it
            // passes over both forecast-marked and null values when choosing the last number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LastNonForecast((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "LastNonForecast", // function name
                "LastNonForecast(series)", // function definition
                "Returns the last number of a series that isn't a forecast or null'", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Start() has no declared parameters and is flagged vector, so the delegate reads only
            // the two ints from args[0] and args[1]. It returns a scalar ObservationNumber, so
            // here the vector flag brings in the ints rather than producing a Vector result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Start((int)args[0], (int)args[1]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    
                },
                EvaluationTypes.ObservationNumber,
                "Start", // function name
                "Start()", // function definition
                "Returns the first observation number for calculations", // description
                "Date and observation number", // group
                null, // alias
                "returns an observation number"), // parameter reference
                false, false, functions);

            // Start(series) takes the series in args[0] and shifts the ints to args[1] and
            // args[2]. It returns the series' first observation number as an ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Start((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationNumber,
                "Start", // function name
                "Start(series)", // function definition
                "Returns the first observation number of the series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // StartValid(series) has the same layout as Start(series), three slots. It returns the
            // observation number of the first valid value rather than the first position in the
            // series.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartValid((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationNumber,
                "StartValid", // function name
                "StartValid(series)", // function definition
                "Returns the observation number of the first valid value of the series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // End() mirrors Start(): no declared parameters, vector flag true, only two int slots,
            // and an ObservationNumber result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.End((int)args[0], (int)args[1]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    
                },
                EvaluationTypes.ObservationNumber,
                "End", // function name
                "End()", // function definition
                "Returns the last observation number for calculations", // description
                "Date and observation number", // group
                null, // alias
                "returns an observation number"), // parameter reference
                false, false, functions);

            // End(series): series in args[0], ints in args[1] and args[2], returning the series'
            // last observation number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.End((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationNumber,
                "End", // function name
                "End(series)", // function definition
                "Returns the last observation number of the series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // EndValid(series) finishes the Start/End family: three slots, with an
            // ObservationNumber for the last valid value.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.EndValid((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                   EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationNumber,
                "EndValid", // function name
                "EndValid(series)", // function definition
                "Returns the observation number of the last valid value of the series", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // Scalar-argument NextGreaterOrEqual: series in args[0], threshold Number in args[1]
            // and starting ObservationNumber in args[2], both cast to ObservationValue, then ints
            // in args[3] and args[4]. It is not variadic, so it gets no context, and it returns a
            // single ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NextGreaterOrEqual((IObservationValueVector)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.ObservationNumber,
                "NextGreaterOrEqual", // function name
                "NextGreaterOrEqual(series, value, observation)", // function definition
                "Returns the observation number of the next observation greater or equal than the specified value", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nobservation : observation numbers or observation number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Vector NextGreaterOrEqual takes an IFunctionEvaluationContext in args[0] because its
            // variadic flag is true. The series, the value series and the ObservationVector of
            // start points follow in args[1] to args[3], then ints in args[4] and args[5], six
            // slots in all. It returns an ObservationVector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NextGreaterOrEqual((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (IObservationValueVector)args[3], (int)args[4], (int)args[5]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.ObservationVector,
                "NextGreaterOrEqual", // function name
                "NextGreaterOrEqual(series, value, observation)", // function definition
                "Returns the observation number of the next observation greater or equal than the specified value", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nobservation : observation numbers or observation number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Scalar-argument PreviousGreaterOrEqual has the same five-slot layout as its Next
            // counterpart: series, threshold, observation, int, int. It returns an
            // ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PreviousGreaterOrEqual((IObservationValueVector)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.ObservationNumber,
                "PreviousGreaterOrEqual", // function name
                "PreviousGreaterOrEqual(series, value, observation)", // function definition
                "Returns the observation number of the previous observation greater or equal than the specified value", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nobservation : observation numbers or observation number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Vector PreviousGreaterOrEqual: context in args[0], three vectors, two ints, six
            // slots. It differs from the vector Next entry only in the callee and in the search
            // direction given in its description.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PreviousGreaterOrEqual((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (IObservationValueVector)args[3], (int)args[4], (int)args[5]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.ObservationVector,
                "PreviousGreaterOrEqual", // function name
                "PreviousGreaterOrEqual(series, value, observation)", // function definition
                "Returns the observation number of the previous observation greater or equal than the specified value", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nobservation : observation numbers or observation number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Join takes two series and a scalar ObservationNumber, then two ints. The slot order
            // is series1, series2, observation, int, int, so swapping the series in a formula
            // swaps which one supplies the part before the join point.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Join((IObservationValueVector)args[0], (IObservationValueVector)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "Join", // function name
                "Join(series1, series2, observation)", // function definition
                "Returns a series that joins two series at the specified observation number", // description
                "Series operations", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nobservation : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // JoinScaled has the same five-slot layout as Join. Its description states a
            // precondition, that the series overlap in at least one valid observation, and the
            // first series is the scaled one. Checking that precondition is left to
            // FormulaFunctions.JoinScaled.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.JoinScaled((IObservationValueVector)args[0], (IObservationValueVector)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "JoinScaled", // function name
                "JoinScaled(series1, series2, observation)", // function definition
                "Returns a series that joins two series at the specified observation number and scales the first series.\nThe series must overlap with at least one valid observation.", // description
                "Series operations", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nobservation : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // JoinScaledAppend has the same arguments as JoinScaled, but per its description the
            // second series is the scaled one. Only the callee and the description tell the two
            // apart.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.JoinScaledAppend((IObservationValueVector)args[0], (IObservationValueVector)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "JoinScaledAppend", // function name
                "JoinScaledAppend(series1, series2, observation)", // function definition
                "Returns a series that joins two series at the specified observation number and scales the second series.\nThe series must overlap with at least one valid observation.", // description
                "Series operations", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nobservation : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // PreviousValidObservationNumber(series) returns an ObservationVector with one entry
            // per observation. Its parameter list has a trailing comma, which C# collection
            // initializers allow, so it still declares exactly one Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PreviousValidObservationNumber((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                },
                EvaluationTypes.ObservationVector,
                "PreviousValidObservationNumber", // function name
                "PreviousValidObservationNumber(series)", // function definition
                "Returns a series that contains the observation number of the current observation if it is valid and otherwise the number of the previous observation that is valid", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // PreviousValidObservationNumber(series, observation) adds a scalar ObservationNumber
            // in args[1] and returns a single ObservationNumber. The ints move to args[2] and
            // args[3].
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PreviousValidObservationNumber((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.ObservationNumber,
                "PreviousValidObservationNumber", // function name
                "PreviousValidObservationNumber(series, observation)", // function definition
                "Returns the observation number of the specified observation if it is valid and otherwise the number of the previous observation that is valid", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // NextValidObservationNumber(series) mirrors the Previous overload: one Vector
            // parameter, three slots, and an ObservationVector result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NextValidObservationNumber((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                },
                EvaluationTypes.ObservationVector,
                "NextValidObservationNumber", // function name
                "NextValidObservationNumber(series)", // function definition
                "Returns a series that contains the observation number of the current observation if it is valid and otherwise the number of the next observation that is valid", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // NextValidObservationNumber(series, observation): four slots, the series then the
            // scalar observation then two ints, returning one ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NextValidObservationNumber((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.ObservationNumber,
                "NextValidObservationNumber", // function name
                "NextValidObservationNumber(series, observation)", // function definition
                "Returns the observation number of the specified observation if it is valid and otherwise the number of the next observation that is valid", // description
                "Date and observation number", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // Extend puts the ObservationNumber before the Number: args[1] is the target
            // observation and args[2] is the value to place there, then the two ints. Extend(s,
            // 120, 5) passes 120 as the observation and 5 as the value.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Extend((IObservationValueVector)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Extend", // function name
                "Extend(series, observation, number)", // function definition
                "Returns a series with the specified number at the specified observation number if it is past the end", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nnumber : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // ExtendLinear uses the same parameter order as Extend: series, observation, number.
            // Per the description the values between the series end and that observation are
            // filled by linear interpolation in FormulaFunctions.ExtendLinear.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ExtendLinear((IObservationValueVector)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "ExtendLinear", // function name
                "ExtendLinear(series, observation, number)", // function definition
                "Returns a series extended with the specified number using a linear interpolation from the end until the specified observation number", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nnumber : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);


            // ExtendLastYoYForecast is variadic, so an IFunctionEvaluationContext comes first in
            // args[0], ahead of the series in args[1] and the observation in args[2], with the
            // ints in args[3] and args[4]. It declares only two parameters yet its delegate reads
            // five slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ExtendLastYoYForecast((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic (for analysis purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Vector,
                "ExtendLastYoYForecast", // function name
                "ExtendLastYoYForecast(series, observation)", // function definition
                "Returns a series extended with the year on year change from the end until the specified observation number", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nobservation : an observation number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Single-argument scalar FlagForecast: one ObservationValue in args[0], returned as a
            // Number marked as forecast per the description. Four FlagForecast overloads are
            // registered here, scalar and vector, each with one or two arguments.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FlagForecast((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "FlagForecast", // function name
                "FlagForecast(value)", // function definition
                "Returns a value as a forecast value", // description
                "Date and observation number", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Two-argument scalar FlagForecast takes the value in args[0] and the condition in
            // args[1], both Number. The condition chooses between forecast and non-forecast
            // marking instead of always setting the mark.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FlagForecast((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "FlagForecast", // function name
                "FlagForecast(value, condition)", // function definition
                "Returns a value as a forecast value if the condition is True and as a non-forecast value if it is False", // description
                "Date and observation number", // group
                null, // alias
                "value : a time series or a number\r\ncondition : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Single-argument vector FlagForecast: series in args[0], ints in args[1] and args[2],
            // and a Vector result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FlagForecast((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "FlagForecast", // function name
                "FlagForecast(value)", // function definition
                "Returns a value as a forecast value", // description
                "Date and observation number", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Two-argument vector FlagForecast pairs a value series with a condition series,
            // args[0] and args[1], then the ints in args[2] and args[3], four slots in all.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FlagForecast((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "FlagForecast", // function name
                "FlagForecast(value, condition)", // function definition
                "Returns a value as a forecast value if the condition is True and as a non-forecast value if it is False", // description
                "Date and observation number", // group
                null, // alias
                "value : a time series or a number\r\ncondition : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Date is variadic, so the context is in args[0] and year, month and day follow
            // as ObservationValue in args[1] to args[3]. It is flagged scalar, so no ints follow
            // and the array has four slots. The context is passed to the callee for turning a date
            // into an observation number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Date((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (ObservationValue)args[3]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "Date", // function name
                "Date(year, month, day)", // function definition
                "Returns the observation number of the specified date, where month is 1-12 and day is 1-31", // description
                "Date and observation number", // group
                null, // alias
                "year : a time series or a number\r\nmonth : a time series or a number\r\nday : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Scalar DateAtOrAfter has the same four-slot layout as Date. Per its description,
            // when no observation falls exactly on the date it moves forward to the closest later
            // observation rather than backward.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.DateAtOrAfter((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (ObservationValue)args[3]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "DateAtOrAfter", // function name
                "DateAtOrAfter(year, month, day)", // function definition
                "Returns the observation number at the specified date or the closest observation after, where month is 1-12 and day is 1-31", // description
                "Date and observation number", // group
                null, // alias
                "year : a time series or a number\r\nmonth : a time series or a number\r\nday : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Now has no declared parameters but is variadic, so its array holds only the context
            // in args[0]. It is scalar, so no ints are appended.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Now((IFunctionEvaluationContext)args[0]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    
                },
                EvaluationTypes.ObservationNumber,
                "Now", // function name
                "Now()", // function definition
                "Returns the observation number of today's date", // description
                "Date and observation number", // group
                null, // alias
                "returns an observation number"), // parameter reference
                false, false, functions);

            // Vector Date: context, then year, month and day as three IObservationValueVector
            // series, then two ints, six slots. It returns an ObservationVector, one observation
            // number per element.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Date((IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2], 
                    (IObservationValueVector)args[3], 
                    (int)args[4], 
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationVector,
                "Date", // function name
                "Date(year, month, day)", // function definition
                "Returns the observation number of the specified date, where month is 1-12 and day is 1-31", // description
                "Date and observation number", // group
                null, // alias
                "year : a time series or a number\r\nmonth : a time series or a number\r\nday : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Vector DateAtOrAfter has the same six-slot layout as vector Date and also returns an
            // ObservationVector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.DateAtOrAfter((IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2], 
                    (IObservationValueVector)args[3], 
                    (int)args[4], 
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationVector,
                "DateAtOrAfter", // function name
                "DateAtOrAfter(year, month, day)", // function definition
                "Returns the observation number at the specified date or the closest observation after, where month is 1-12 and day is 1-31", // description
                "Date and observation number", // group
                null, // alias
                "year : a time series or a number\r\nmonth : a time series or a number\r\nday : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // StartOfYear() takes no declared arguments but is both vector and variadic, so the
            // array is context plus two ints, three slots in all. It returns an ObservationVector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartOfYear((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.ObservationVector,
                "StartOfYear", // function name
                "StartOfYear()", // function definition
                "Returns a series with the first observation number during each year", // description
                "Date and observation number", // group
                null, // alias
                "returns observation numbers"), // parameter reference
                false, false, functions);

            // StartOfYear(year) is scalar and variadic: context in args[0] and the year as an
            // ObservationValue in args[1], no ints. It returns one ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartOfYear((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "StartOfYear", // function name
                "StartOfYear(year)", // function definition
                "Returns the observation number of the first observation of the specified year", // description
                "Date and observation number", // group
                null, // alias
                "year : a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // StartOfQuarter() follows StartOfYear(): three slots, context then two ints,
            // returning an ObservationVector. No scalar StartOfQuarter(year, quarter) overload is
            // registered in this method.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartOfQuarter((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                   
                },
                EvaluationTypes.ObservationVector,
                "StartOfQuarter", // function name
                "StartOfQuarter()", // function definition
                "Returns a series with the first observation number during each quarter", // description
                "Date and observation number", // group
                null, // alias
                "returns observation numbers"), // parameter reference
                false, false, functions);

            // StartOfMonth() has the same three-slot layout. A scalar StartOfMonth(year, month) is
            // registered separately further down under the same name.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartOfMonth((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.ObservationVector,
                "StartOfMonth", // function name
                "StartOfMonth()", // function definition
                "Returns a series with the first observation number during each month", // description
                "Date and observation number", // group
                null, // alias
                "returns observation numbers"), // parameter reference
                false, false, functions);

            // StartOfWeek takes firstDayOfWeek as a Number in args[1], after the context and
            // before the two ints, four slots in all. Per the description 0 means Sunday and 1
            // means Monday, so StartOfWeek(1) starts weeks on Monday.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartOfWeek((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                     EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "StartOfWeek", // function name
                "StartOfWeek(firstDayOfWeek)", // function definition
                "Returns a series with the first observation number during each week. Specify the first day of the week as 0 = Sunday, 1 = Monday etc.", // description
                "Date and observation number", // group
                null, // alias
                "firstDayOfWeek : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // EndOfWeekAhead has two Number parameters, firstDayOfWeek and weeksAhead, in args[1]
            // and args[2] after the context, then two ints, five slots. For example,
            // EndOfWeekAhead(1, 2) would use Monday-based weeks looking two weeks ahead.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.EndOfWeekAhead((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                     EvaluationTypes.Number,
                     EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "EndOfWeekAhead", // function name
                "EndOfWeekAhead(firstDayOfWeek, weeksAhead)", // function definition
                "Returns a series with the last observation number during each week, where the week is referenced relative to the week of the observation. Specify the first day of the week as 0 = Sunday, 1 = Monday etc.", // description
                "Date and observation number", // group
                null, // alias
                "firstDayOfWeek : a number\r\nweeksAhead : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // EndOfMonthAhead: the context, one Number giving the number of months ahead, then two
            // ints, four slots in all. It returns an ObservationVector with one entry per
            // observation.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.EndOfMonthAhead((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                     EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "EndOfMonthAhead", // function name
                "EndOfMonthAhead(monthsAhead)", // function definition
                "Returns a series with the last observation number during each month, where the month is referenced relative to the month of the observation", // description
                "Date and observation number", // group
                null, // alias
                "monthsAhead : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // EndOfYearAhead has the same four-slot shape as EndOfMonthAhead, with yearsAhead as
            // the single declared Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.EndOfYearAhead((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "EndOfYearAhead", // function name
                "EndOfYearAhead(yearsAhead)", // function definition
                "Returns a series with the last observation number during each year, where the year is referenced relative to the year of the observation", // description
                "Date and observation number", // group
                null, // alias
                "yearsAhead : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // EndOfQuarterAhead has the same shape again, with quartersAhead in args[1]. All four
            // *Ahead entries register with flags false, false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.EndOfQuarterAhead((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "EndOfQuarterAhead", // function name
                "EndOfQuarterAhead(quartersAhead)", // function definition
                "Returns a series with the last observation number during each quarter, where the quarter is referenced relative to the quarter of the observation", // description
                "Date and observation number", // group
                null, // alias
                "quartersAhead : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // Scalar StartOfMonth(year, month): variadic, so the context is in args[0], then year
            // and month as ObservationValue in args[1] and args[2], three slots with no ints. It
            // returns one ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StartOfMonth(
                    (IFunctionEvaluationContext)args[0], 
                    (ObservationValue)args[1], 
                    (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                     EvaluationTypes.Number,
                     EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "StartOfMonth", // function name
                "StartOfMonth(year, month)", // function definition
                "Returns the observation number of the first observation of the specified month", // description
                "Date and observation number", // group
                null, // alias
                "year : a number\r\nmonth : a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // AddMonths(months) is the vector form with only a Number offset. The array is
            // context, months, int, int, and the result is an ObservationVector that offsets every
            // observation.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AddMonths((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                     EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "AddMonths", // function name
                "AddMonths(months)", // function definition
                "Returns a series of all observation numbers offset by a number of months", // description
                "Date and observation number", // group
                null, // alias
                "months : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // Scalar AddMonths(observation, months): context, then a start ObservationNumber and a
            // month count, three slots in all. Compared with the one-argument form, the
            // observation is now explicit and comes first.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AddMonths((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                     EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "AddMonths", // function name
                "AddMonths(observation, months)", // function definition
                "Returns the observation number for the specified observation number plus a number of months", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nmonths : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Vector AddMonths(observation, months): an ObservationVector of starts in args[1] and
            // a Vector of offsets in args[2] after the context, then two ints, five slots. The
            // offsets can therefore differ per element.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AddMonths((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector,
                     EvaluationTypes.Vector
                },
                EvaluationTypes.ObservationVector,
                "AddMonths", // function name
                "AddMonths(observation, months)", // function definition
                "Returns the observation number for the specified observation number plus a number of months", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nmonths : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // AddYears(years) mirrors AddMonths(months): four slots, context, count, int, int,
            // returning an ObservationVector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AddYears((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "AddYears", // function name
                "AddYears(years)", // function definition
                "Returns a series of all observation numbers offset by a number of years", // description
                "Date and observation number", // group
                null, // alias
                "years : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // Scalar AddYears(observation, years): context, start observation, year count, three
            // slots, returning one ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AddYears((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "AddYears", // function name
                "AddYears(observation, years)", // function definition
                "Returns the observation number for the specified observation number plus a number of years", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nyears : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Vector AddYears(observation, years): an ObservationVector and a Vector after the
            // context, then two ints. The parameter list has a trailing comma but still declares
            // two types.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AddYears((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector,
                    EvaluationTypes.Vector,
                },
                EvaluationTypes.ObservationVector,
                "AddYears", // function name
                "AddYears(observation, years)", // function definition
                "Returns the observation number for the specified observation number plus a number of years", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nyears : a time series or a number\r\nreturns observation numbers or an observation"), // parameter reference
                false, false, functions);

            // Year() with no declared parameters: vector and variadic, so the array is context and
            // two ints. It returns a Vector of year numbers rather than observation numbers.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Year((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "Year", // function name
                "Year()", // function definition
                "Returns a series of the year for each observation", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Year(observation) in vector form reads an ObservationVector from args[1] after the
            // context. Although it shares a definition with the scalar overload below, it declares
            // ObservationVector rather than ObservationNumber.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Year((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Year", // function name
                "Year(observation)", // function definition
                "Returns the year of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Year(observation): context and one ObservationValue, two slots, returning a
            // Number. Its variadic flag has a comment but its scalar flag has none; the positional
            // value false still marks it as scalar.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Year((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Year", // function name
                "Year(observation)", // function definition
                "Returns the year of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Quarter() follows Year(): three slots, context then two ints, returning a Vector
            // with values 1 to 4 per the description.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Quarter((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "Quarter", // function name
                "Quarter()", // function definition
                "Returns a series of the quarter (1-4) for each observation", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector Quarter(observation): context, ObservationVector, then two ints, four slots,
            // returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Quarter((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Quarter", // function name
                "Quarter(observation)", // function definition
                "Returns the quarter (1-4) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Quarter(observation): context and one observation number, returning one
            // Number between 1 and 4 per the description.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Quarter((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Quarter", // function name
                "Quarter(observation)", // function definition
                "Returns the quarter (1-4) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Month() has the same no-argument, three-slot pattern, returning a Vector of months
            // numbered 1 to 12.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Month((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "Month", // function name
                "Month()", // function definition
                "Returns a series of the month (1-12) for each observation", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector Month(observation) maps each entry of an ObservationVector to its month
            // through the context-aware callee.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Month((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Month", // function name
                "Month(observation)", // function definition
                "Returns the month (1-12) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Month(observation): two slots, context then the observation, returning one
            // Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Month((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Month", // function name
                "Month(observation)", // function definition
                "Returns the month (1-12) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Day() follows the no-argument pattern again: context plus two ints, producing a
            // Vector of days of the month, 1 to 31.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Day((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "Day", // function name
                "Day()", // function definition
                "Returns a series of the day (1-31) for each observation", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector Day(observation): context, ObservationVector, two ints, four slots in all.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Day((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Day", // function name
                "Day(observation)", // function definition
                "Returns the day (1-31) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Day(observation): context and one ObservationValue, two slots, with a Number
            // result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Day((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Day", // function name
                "Day(observation)", // function definition
                "Returns the day (1-31) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // DayOfWeek() uses the same three-slot layout. Its numbering starts at 0 for Sunday,
            // the convention StartOfWeek and EndOfWeekAhead use for their firstDayOfWeek argument.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.DayOfWeek((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "DayOfWeek", // function name
                "DayOfWeek()", // function definition
                "Returns a series of the day of the week (0 = Sunday, 1 = Monday) for each observation", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector DayOfWeek(observation): context, ObservationVector, two ints, returning a
            // Vector of weekday numbers.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.DayOfWeek((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "DayOfWeek", // function name
                "DayOfWeek(observation)", // function definition
                "Returns the day of the week (0 = Sunday, 1 = Monday) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar DayOfWeek(observation): the first flag is a bare false with no comment, which
            // marks it as scalar, so the array is just context and observation, two slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.DayOfWeek((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false,
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "DayOfWeek", // function name
                "DayOfWeek(observation)", // function definition
                "Returns the day of the week (0 = Sunday, 1 = Monday) of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // YearOffset() with no declared parameters: three slots, context and two ints, giving
            // each observation's offset within its year as a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.YearOffset((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "YearOffset", // function name
                "YearOffset()", // function definition
                "Returns a series with the offset of each observation within the year", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector YearOffset(observation): four slots, context, ObservationVector, int, int.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.YearOffset((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "YearOffset", // function name
                "YearOffset(observation)", // function definition
                "Returns the offset within the year of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar YearOffset(observation): two slots and a Number result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.YearOffset((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "YearOffset", // function name
                "YearOffset(observation)", // function definition
                "Returns the offset within the year of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // QuarterOffset() follows YearOffset(): three slots, returning a Vector of offsets
            // within each quarter.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.QuarterOffset((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "QuarterOffset", // function name
                "QuarterOffset()", // function definition
                "Returns a series with the offset of each observation within the quarter", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector QuarterOffset(observation): context, ObservationVector and two ints.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.QuarterOffset((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "QuarterOffset", // function name
                "QuarterOffset(observation)", // function definition
                "Returns the offset within the quarter of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar QuarterOffset(observation): context and one ObservationValue, returning a
            // Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.QuarterOffset((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "QuarterOffset", // function name
                "QuarterOffset(observation)", // function definition
                "Returns the offset within the quarter of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // MonthOffset() completes the offset family with the same three-slot, no-argument
            // layout.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.MonthOffset((IFunctionEvaluationContext)args[0], (int)args[1], (int)args[2]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Vector,
                "MonthOffset", // function name
                "MonthOffset()", // function definition
                "Returns a series with the offset of each observation within the month", // description
                "Date and observation number", // group
                null, // alias
                "returns a time series"), // parameter reference
                false, false, functions);

            // Vector MonthOffset(observation): four slots, returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.MonthOffset((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "MonthOffset", // function name
                "MonthOffset(observation)", // function definition
                "Returns the offset within the month of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar MonthOffset(observation): two slots, returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.MonthOffset((IFunctionEvaluationContext)args[0], (ObservationValue)args[1]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "MonthOffset", // function name
                "MonthOffset(observation)", // function definition
                "Returns the offset within the month of the specified observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Days takes two ObservationNumber values after the context, three slots in
            // all. Per the description it counts calendar days from the first to the second, so
            // Days(a, b) and Days(b, a) are expected to differ in sign.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Days((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Days", // function name
                "Days(observation1, observation2)", // function definition
                "Returns the number of calendar days passed from the first observation number to the second", // description
                "Date and observation number", // group
                null, // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Days takes two ObservationVector series after the context, then two ints,
            // five slots. Its return type is Vector, not ObservationVector, because the results
            // are day counts and not observation numbers.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Days((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Days", // function name
                "Days(observation1, observation2)", // function definition
                "Returns the number of calendar days passed from the first observation number to the second", // description
                "Date and observation number", // group
                null, // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Days30E uses the same three-slot layout as scalar Days. The 30E day-count
            // convention is applied inside FormulaFunctions.Days30E.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Days30E((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Days30E", // function name
                "Days30E(observation1, observation2)", // function definition
                "Returns the number of days passed from the first observation number to the second using the 30E convention", // description
                "Date and observation number", // group
                null, // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Days30E has the same five-slot layout as vector Days and returns a Vector of
            // counts.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Days30E((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Days30E", // function name
                "Days30E(observation1, observation2)", // function definition
                "Returns the number of days passed from the first observation number to the second using the 30E convention", // description
                "Date and observation number", // group
                null, // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector ImmAhead: context, then dayOffset and position as Number values in args[1]
            // and args[2], then two ints, five slots. It returns an ObservationVector of the
            // resulting dates.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ImmAhead((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationVector,
                "ImmAhead", // function name
                "ImmAhead(dayOffset, position)", // function definition
                "Returns a series with the observation numbers of IMM dates where an offset is added to each input date", // description
                "Date and observation number", // group
                null, // alias
                "dayOffset : a number\r\nposition : a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // Scalar ImmAhead adds an explicit ObservationNumber as its first declared parameter,
            // then dayOffset and position: context plus three values, four slots in all.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ImmAhead((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2], (ObservationValue)args[3]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.ObservationNumber,
                "ImmAhead", // function name
                "ImmAhead(observation, dayOffset, position)", // function definition
                "Returns the observation number of the IMM date where an offset is added to the input date that corresponds to the input observation number", // description
                "Date and observation number", // group
                null, // alias
                "observation : an observation number\r\ndayOffset : a number\r\nposition : a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // Scalar TimeSpan calls FormulaFunctions.TimeSpan and carries "Days" as its alias,
            // with trailing flags false, true. It has the same parameters and description as
            // scalar Days. Entries carrying an alias or an alternate name pass false, true here.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.TimeSpan((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "TimeSpan", // function name
                "TimeSpan(observation1, observation2)", // function definition
                "Returns the number of calendar days passed from the first observation number to the second", // description
                "Date and observation number", // group
                "Days", // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // Vector TimeSpan: context, two ObservationVector series and two ints, five slots,
            // aliased to "Days" and registered with false, true like its scalar sibling.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.TimeSpan(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2], 
                    (int)args[3], 
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "TimeSpan", // function name
                "TimeSpan(observation1, observation2)", // function definition
                "Returns the number of calendar days passed from the first observation number to the second", // description
                "Date and observation number", // group
                "Days", // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // Scalar Years: context and two observation numbers, three slots. The description
            // names the Actual/Actual method defined by ISDA, which is computed in
            // FormulaFunctions.Years.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Years((IFunctionEvaluationContext)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationNumber,
                    EvaluationTypes.ObservationNumber
                },
                EvaluationTypes.Number,
                "Years", // function name
                "Years(observation1, observation2)", // function definition
                "Returns the number of years between the first observation number to the second. The calculation is made using the Actual/Actual method defined by ISDA.", // description
                "Date and observation number", // group
                null, // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Years: context, two ObservationVector series and two ints, returning a Vector
            // of year fractions.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Years((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.ObservationVector,
                    EvaluationTypes.ObservationVector
                },
                EvaluationTypes.Vector,
                "Years", // function name
                "Years(observation1, observation2)", // function definition
                "Returns the number of years between the first observation number to the second. The calculation is made using the Actual/Actual method defined by ISDA.", // description
                "Date and observation number", // group
                null, // alias
                "observation1 : observation numbers or observation number\r\nobservation2 : observation numbers or observation number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // ObservationCountPerYear has no declared parameters and is scalar and variadic, so
            // the delegate reads only the context from args[0]. Per the description the count
            // depends on the frequency available through that context.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ObservationCountPerYear((IFunctionEvaluationContext)args[0]),
                false, // scalar
                true, // variadic
                new List<EvaluationTypes>()
                {

                },
                EvaluationTypes.Number,
                "ObservationCountPerYear", // function name
                "ObservationCountPerYear()", // function definition
                "Returns the number of observations per year based on the frequency", // description
                "Date and observation number", // group
                null, // alias
                "returns a number"), // parameter reference
                false, false, functions);

            // Scalar FDist is not variadic, so it receives no context: value, degFreeNum and
            // degFreeDenom sit in args[0] to args[2] as ObservationValue. The vector overload that
            // follows does take a context.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FDist((ObservationValue)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "FDist", // function name
                "FDist(value, degFreeNum, degFreeDenom)", // function definition
                "Returns the cumulative probability for a value based on the F distribution with the specified degrees of freedom for the numerator and denominator", // description
                "Statistical", // group
                null, // alias
                "value : a time series or a number\r\ndegFreeNum : a time series or a number\r\ndegFreeDenom : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector FDist is variadic, so the context in args[0] comes before the three
            // IObservationValueVector parameters, followed by two ints, six slots. The scalar form
            // has no such context slot.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FDist((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (IObservationValueVector)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "FDist", // function name
                "FDist(value, degFreeNum, degFreeDenom)", // function definition
                "Returns the cumulative probability for a value based on the F distribution with the specified degrees of freedom for the numerator and denominator", // description
                "Statistical", // group
                null, // alias
                "value : a time series or a number\r\ndegFreeNum : a time series or a number\r\ndegFreeDenom : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar FDistInv: probability, degFreeNum and degFreeDenom in args[0] to args[2],
            // with no context and no ints.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FDistInv((ObservationValue)args[0], (ObservationValue)args[1], (ObservationValue)args[2]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "FDistInv", // function name
                "FDistInv(probability, degFreeNum, degFreeDenom)", // function definition
                "Returns the value for a probability based on the F distribution with the specified degrees of freedom for the numerator and denominator", // description
                "Statistical", // group
                null, // alias
                "probability : a time series or a number\r\ndegFreeNum : a time series or a number\r\ndegFreeDenom : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector FDistInv: context in args[0], three vectors, two ints in args[4] and args[5],
            // returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.FDistInv(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (IObservationValueVector)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "FDistInv", // function name
                "FDistInv(probability, degFreeNum, degFreeDenom)", // function definition
                "Returns the value for a probability based on the F distribution with the specified degrees of freedom for the numerator and denominator", // description
                "Statistical", // group
                null, // alias
                "probability : a time series or a number\r\ndegFreeNum : a time series or a number\r\ndegFreeDenom : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector ChiDist is registered before its scalar sibling: context, a value series and
            // a degrees-of-freedom series, then two ints, five slots in all.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ChiDist((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "ChiDist", // function name
                "ChiDist(value, degFree)", // function definition
                "Returns the probability for a value based on the chi distribution with the specified degrees of freedom", // description
                "Statistical", // group
                null, // alias
                "value : a time series or a number\r\ndegFree : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar ChiDist: value in args[0] and degFree in args[1], both ObservationValue, two
            // slots. It has no context because its variadic flag is false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ChiDist((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "ChiDist", // function name
                "ChiDist(value, degFree)", // function definition
                "Returns the probability for a value based on the chi distribution with the specified degrees of freedom", // description
                "Statistical", // group
                null, // alias
                "value : a time series or a number\r\ndegFree : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar ChiDistInv: probability and degFree in args[0] and args[1].
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ChiDistInv((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "ChiDistInv", // function name
                "ChiDistInv(probability, degFree)", // function definition
                "Returns the value for a probability based on the chi distribution with the specified degrees of freedom", // description
                "Statistical", // group
                null, // alias
                "probability : a time series or a number\r\ndegFree : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector ChiDistInv: context, two vectors, two ints, five slots, returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ChiDistInv((IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "ChiDistInv", // function name
                "ChiDistInv(probability, degFree)", // function definition
                "Returns the value for a probability based on the chi distribution with the specified degrees of freedom", // description
                "Statistical", // group
                null, // alias
                "probability : a time series or a number\r\ndegFree : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar NormDist has one Number parameter in args[0]. It is registered with alias
            // "NormDistCdf" and trailing flags false, true, the same pair given to the other
            // aliased entries here.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDist((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "NormDist", // function name
                "NormDist(value)", // function definition
                "Returns the probability for a value based on the standard normal distribution", // description
                "Statistical", // group
                "NormDistCdf", // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // Vector NormDist: context in args[0], value series in args[1], ints in args[2] and
            // args[3], four slots. It carries the same alias and the same false, true flags as the
            // scalar entry.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDist((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "NormDist", // function name
                "NormDist(value)", // function definition
                "Returns the probability for a value based on the standard normal distribution", // description
                "Statistical", // group
                "NormDistCdf", // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // Scalar NormDistCdf: its own entry with no alias and flags false, false. It takes one
            // ObservationValue, and its description speaks of cumulative probability.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDistCdf((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "NormDistCdf", // function name
                "NormDistCdf(value)", // function definition
                "Returns the cumulative probability for a value based on the standard normal distribution", // description
                "Statistical", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector NormDistCdf: the context, one series and two ints, four slots, with no alias.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDistCdf((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "NormDistCdf", // function name
                "NormDistCdf(value)", // function definition
                "Returns the cumulative probability for a value based on the standard normal distribution", // description
                "Statistical", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar NormDistInv: one probability in args[0], aliased to "NormDistCdfInv", with
            // flags false, true.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDistInv((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "NormDistInv", // function name
                "NormDistInv(probability)", // function definition
                "Returns the value for a probability based on the standard normal distribution", // description
                "Statistical", // group
                "NormDistCdfInv", // alias
                "probability : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // Vector NormDistInv: context, probability series and two ints, with the same alias
            // and flags as the scalar form.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDistInv((IFunctionEvaluationContext)args[0], 
                        (IObservationValueVector)args[1],
                        (int)args[2],
                        (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "NormDistInv", // function name
                "NormDistInv(probability)", // function definition
                "Returns the value for a probability based on the standard normal distribution", // description
                "Statistical", // group
                "NormDistCdfInv", // alias
                "probability : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // Scalar NormDistCdfInv: one probability in args[0], alias null, flags false, false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDistCdfInv((ObservationValue)args[0]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "NormDistCdfInv", // function name
                "NormDistCdfInv(probability)", // function definition
                "Returns the value for a probability based on the cumulative standard normal distribution", // description
                "Statistical", // group
                null, // alias
                "probability : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector NormDistCdfInv has the same four-slot layout as vector NormDistInv. Here the
            // alias string equals the function's own name and the trailing flags are false, true,
            // unlike its scalar sibling, which has a null alias and false, false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.NormDistCdfInv((IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (int)args[2], 
                    (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "NormDistCdfInv", // function name
                "NormDistCdfInv(probability)", // function definition
                "Returns the value for a probability based on the cumulative standard normal distribution", // description
                "Statistical", // group
                "NormDistCdfInv", // alias
                "probability : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, true, functions);

            // PercentRank(series, value) with a scalar Number value: not variadic, so the layout
            // is series, value, int, int. It returns one Number from 0 to 100 per the description.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PercentRank((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "PercentRank", // function name
                "PercentRank(series, value)", // function definition
                "Returns the rank of a value in a series as a percentage (0..100) of the values in the series", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // PercentRank(series, value) with a Vector value is variadic: context, two series, two
            // ints, five slots. It returns a Vector instead of a single Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PercentRank((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "PercentRank", // function name
                "PercentRank(series, value)", // function definition
                "Returns the rank of a value in a series as a percentage (0..100) of the values in the series", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // PercentRank(series, value, length) adds a Number window in args[3] after the context
            // and the two series, then ints in args[4] and args[5], six slots in all. The result
            // is a Vector of ranks per window.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.PercentRank(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2],
                    (ObservationValue)args[3], 
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "PercentRank", // function name
                "PercentRank(series, value, length)", // function definition
                "Returns the rank of a value in a series as a percentage (0..100) of the values in a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nlength : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // ExpandingPercentRank with a scalar Number value: series, value, int, int, four
            // slots, no context, returning a Vector over the expanding window.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ExpandingPercentRank((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "ExpandingPercentRank", // function name
                "ExpandingPercentRank(series, value)", // function definition
                "Returns the rank of a value in a series as a percentage (0..100) of the values in an expanding window", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // ExpandingPercentRank with a Vector value: two IObservationValueVector values, then
            // two ints. It is still not variadic, so, unlike the vector PercentRank above, it
            // receives no context.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ExpandingPercentRank((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "ExpandingPercentRank", // function name
                "ExpandingPercentRank(series, value)", // function definition
                "Returns the rank of a value in a series as a percentage (0..100) of the values in an expanding window", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nvalue : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // RankCorrelation is variadic and vector: context, series1, series2, then two ints,
            // five slots. It returns one Number coefficient, not a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.RankCorrelation((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "RankCorrelation", // function name
                "RankCorrelation(series1, series2)", // function definition
                "Returns the rank correlation coefficient of series1 and series2", // description
                "Statistical", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Correlation(series1, series2) has the same five-slot layout as RankCorrelation and
            // also returns one Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Correlation((IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2], 
                    (int)args[3], 
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Correlation", // function name
                "Correlation(series1, series2)", // function definition
                "Returns the correlation coefficient of series1 and series2", // description
                "Statistical", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // CorrelationBestLag reads seven slots: context, two series, startLag and endLag as
            // ObservationValue, and two ints. The description limits the lag span to fewer than
            // 1000; enforcing that limit is left to the callee.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CorrelationBestLag((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (ObservationValue)args[3],
                    (ObservationValue)args[4],
                    (int)args[5], 
                    (int)args[6]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "CorrelationBestLag", // function name
                "CorrelationBestLag(series1, series2, startLag, endLag)", // function definition
                "Returns lag with the highest absolute correlation coefficient of series1 and series2. endLag - startLag and must be < 1000.", // description
                "Statistical", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nstartLag : a number\r\nendLag : a number\r\nreturns a number"), // parameter reference
                false, false, functions);


            // Windowed Correlation adds a Number window in args[3], after the context and the two
            // series, so there are six slots and the result is a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Correlation((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Correlation", // function name
                "Correlation(series1, series2, window)", // function definition
                "Returns the correlation coefficient of series1 and series2 in a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Kurtosis(series): context, one series and two ints, four slots, returning one Number
            // for excess kurtosis.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Kurtosis((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Kurtosis", // function name
                "Kurtosis(series)", // function definition
                "Returns the excess kurtosis of a series", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Kurtosis(series, length): context, the series, the window length as
            // ObservationValue, and two ints, five slots, returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Kurtosis((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Kurtosis", // function name
                "Kurtosis(series, length)", // function definition
                "Returns the excess kurtosis for a series in a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nlength : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Skewness(series) mirrors Kurtosis(series): four slots and one Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Skewness((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Skewness", // function name
                "Skewness(series)", // function definition
                "Returns the skewness for a series", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Skewness(series, length) mirrors the windowed Kurtosis: five slots and a Vector
            // result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Skewness((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1], 
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Skewness", // function name
                "Skewness(series, length)", // function definition
                "Returns the skewness for a series in a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nlength : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Vector Abs is registered before its scalar form: series in args[0], ints in args[1]
            // and args[2]. There is no context because the variadic flag is false.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Abs((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Abs", // function name
                "Abs(value)", // function definition
                "Returns the absolute value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Abs: one ObservationValue in args[0]. The "scalar," comment text is only a
            // comment; the positional false is the value that counts.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Abs((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Abs", // function name
                "Abs(value)", // function definition
                "Returns the absolute value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);


            // AggregateSum: one series, three slots, returning a Vector of running sums over all
            // earlier values per the description. The parameter list's trailing comma leaves one
            // declared type.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AggregateSum((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                },
                EvaluationTypes.Vector,
                "AggregateSum", // function name
                "AggregateSum(series)", // function definition
                "Returns the aggregated sum of all previous values", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // AggregateProduct has the same three-slot shape as AggregateSum and returns a
            // running-product Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.AggregateProduct((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                },
                EvaluationTypes.Vector,
                "AggregateProduct", // function name
                "AggregateProduct(series)", // function definition
                "Returns the aggregated product of all previous values", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Vector Ceiling: series in args[0] and the two ints, rounding each element upward in
            // the callee.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Ceiling((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Ceiling", // function name
                "Ceiling(value)", // function definition
                "Returns the smallest integer greater than or equal to the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Ceiling: one ObservationValue in args[0], returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Ceiling((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Ceiling", // function name
                "Ceiling(value)", // function definition
                "Returns the smallest integer greater than or equal to the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // CountValid(series, window): series in args[0], window Number in args[1], then two
            // ints, four slots. It returns a Vector of non-null counts per window.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CountValid(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "CountValid", // function name
                "CountValid(series, window)", // function definition
                "Returns the number of values that are not null in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // CountValid(series): three slots and a single Number count. Its group is Math, while
            // Count is in Logical.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CountValid((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "CountValid", // function name
                "CountValid(series)", // function definition
                "Returns the number of values that are not null", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // EMean: series, then the smoothing factor as ObservationValue, then two ints, four
            // slots. The description requires the factor to lie between 0 and 1; this registration
            // does no range check.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.EMean((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "EMean", // function name
                "EMean(series, factor)", // function definition
                "Returns the exponential moving average with the specified factor, which must be a number between 0 and 1", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nfactor : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // BKFilter reads six slots: the series, shortPeriod, longPeriod and leadLags as three
            // ObservationValue values, then two ints. Declared parameter order and slot order must
            // stay in step, since the delegate indexes by position.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.BKFilter((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (ObservationValue)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "BKFilter", // function name
                "BKFilter(series, shortPeriod, longPeriod, leadLags)", // function definition
                "Returns the Baxter-King bandpass filtered series with the specified properties.", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nshortPeriod : a number\r\nlongPeriod : a number\r\nleadLags : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // CFRandomWalkFilter: series, shortPeriod, longPeriod, then two ints, five slots. It
            // returns a filtered Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CFRandomWalkFilter((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "CFRandomWalkFilter", // function name
                "CFRandomWalkFilter(series, shortPeriod, longPeriod)", // function definition
                "Returns the series filtered with a asymmetric Christiano-Fitzgerald bandpass filter for non-stationary series with the specified properties.", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nshortPeriod : a number\r\nlongPeriod : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // CFStationaryFilter has the same five-slot layout as CFRandomWalkFilter. Only the
            // callee and the description's series assumption differ between the two.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CFStationaryFilter((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "CFStationaryFilter", // function name
                "CFStationaryFilter(series, shortPeriod, longPeriod)", // function definition
                "Returns the series filtered with a asymmetric Christiano-Fitzgerald bandpass filter for stationary series with the specified properties.", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nshortPeriod : a number\r\nlongPeriod : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // HPFilter: series, lambda, then two ints, four slots. The description requires lambda
            // to be greater than zero; this entry does not check it.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.HPFilter((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "HPFilter", // function name
                "HPFilter(series, lambda)", // function definition
                "Returns the Hodrick Prescott smoothing with the specified lambda factor, which must be a number greater than zero", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nlambda : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // HPFilterOneSided has the same four-slot layout as HPFilter, with the one-sided
            // variant chosen by the callee.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.HPFilterOneSided((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "HPFilterOneSided", // function name
                "HPFilterOneSided(series, lambda)", // function definition
                "Returns the one-sided Hodrick Prescott smoothing with the specified lambda factor, which must be a number greater than zero", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nlambda : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);


            // Vector Exp: one series and two ints, three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Exp((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Exp", // function name
                "Exp(value)", // function definition
                "Returns e raised to the power of the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Exp: one ObservationValue in args[0], returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Exp((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Exp", // function name
                "Exp(value)", // function definition
                "Returns e raised to the power of the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Floor: series in args[0], ints in args[1] and args[2].
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Floor((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Floor", // function name
                "Floor(value)", // function definition
                "Returns the largest integer less than or equal to the value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Floor: a single ObservationValue in, one Number out.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Floor((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Floor", // function name
                "Floor(value)", // function definition
                "Returns the largest integer less than or equal to the value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // High(series, window) with a scalar Number window: series, window, int, int, four
            // slots, no context, returning a Vector of rolling maxima.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.High((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Number },
                EvaluationTypes.Vector,
                "High", // function name
                "High(series, window)", // function definition
                "Returns the highest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Registers the same High delegate and definition text again under the name "Hi", with
            // trailing flags false, true. The formula name Hi therefore resolves to
            // FormulaFunctions.High with the same four-slot layout.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.High((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Number },
                EvaluationTypes.Vector,
                "Hi", // function name
                "High(series, window)", // function definition
                "Returns the highest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, true, functions);

            // High(series, window) with a Vector window is variadic: context, series, window
            // series, then two ints, five slots. This allows the window length to differ per
            // observation.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.High((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Vector },
                EvaluationTypes.Vector,
                "High", // function name
                "High(series, window)", // function definition
                "Returns the highest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // The "Hi" copy of the Vector-window High entry: same delegate, same five-slot layout,
            // with flags false, true.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.High((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Vector },
                EvaluationTypes.Vector,
                "Hi", // function name
                "High(series, window)", // function definition
                "Returns the highest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, true, functions);

            // High(series) without a window: three slots, returning one Number, the overall
            // maximum.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.High((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector },
                EvaluationTypes.Number,
                "High", // function name
                "High(series)", // function definition
                "Returns the highest value", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // The "Hi" copy of High(series): three slots, one Number result, with flags false,
            // true.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.High((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector },
                EvaluationTypes.Number,
                "Hi", // function name
                "High(series)", // function definition
                "Returns the highest value", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, true, functions);

            // HighObs(series, window) with a scalar window: four slots, returning an
            // ObservationVector of positions. Per the description, ties resolve to the last
            // highest value.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.HighObs((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Number },
                EvaluationTypes.ObservationVector,
                "HighObs", // function name
                "HighObs(series, window)", // function definition
                "Returns the observation number of the last highest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // HighObs with a Vector window: variadic, so the context in args[0] comes before the
            // series, the window series and two ints, five slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.HighObs((IFunctionEvaluationContext)args[0], (IObservationValueVector)args[1], (IObservationValueVector)args[2], (int)args[3], (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Vector },
                EvaluationTypes.ObservationVector,
                "HighObs", // function name
                "HighObs(series, window)", // function definition
                "Returns the observation number of the last highest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // HighObs(series): three slots, returning one ObservationNumber for the last position
            // of the highest value.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.HighObs((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector },
                EvaluationTypes.ObservationNumber,
                "HighObs", // function name
                "HighObs(series)", // function definition
                "Returns the observation number of the last highest value", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // Beta(series1, series2): not variadic, four slots, one Number result. It is aliased
            // to "Slope" with flags false, true. The description makes series2 the dependent
            // variable, so the argument order matters.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Beta((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Beta", // function name
                "Beta(series1, series2)", // function definition
                "Returns the beta of the regression between series1 and series2 with series2 as the dependent", // description
                "Math", // group
                "Slope", // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nreturns a number"), // parameter reference
                false, true, functions);

            // Windowed Beta: context, two series, a Number window in args[3], then two ints, six
            // slots, returning a Vector. It has the same "Slope" alias and false, true flags as
            // the unwindowed form.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Beta(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Beta", // function name
                "Beta(series1, series2, window)", // function definition
                "Returns the beta of the regression between series1 and series2 with series2 as the dependent within a window of the specified length", // description
                "Math", // group
                "Slope", // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, true, functions);

            // CoVariance(series1, series2): two series and two ints, four slots, no context,
            // returning one Number. It sits in the Statistical group, while Beta and Intercept are
            // in Math.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CoVariance((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "CoVariance", // function name
                "CoVariance(series1, series2)", // function definition
                "Returns the covariance of series1 and series2", // description
                "Statistical", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Windowed CoVariance: context, two series, window, two ints, six slots, returning a
            // Vector. Its variadic comment has no "dependency" note but the layout matches the
            // other windowed statistics.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.CoVariance(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "CoVariance", // function name
                "CoVariance(series1, series2, window)", // function definition
                "Returns the covariance of series1 and series2 within a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Intercept(series1, series2): four slots and one Number. Here the description makes
            // series1 the dependent variable, the opposite of Beta.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Intercept(
                    (IObservationValueVector)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Intercept", // function name
                "Intercept(series1, series2)", // function definition
                "Returns the intercept of the regression of series1 and series2 with series1 as the dependent", // description
                "Math", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Windowed Intercept: context, two series, window in args[3], then ints in args[4] and
            // args[5], returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Intercept(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Intercept", // function name
                "Intercept(series1, series2, window)", // function definition
                "Returns the intercept of the regression correlation of series1 and series2 with series1 as the dependent within a window of the specified length", // description
                "Math", // group
                null, // alias
                "series1 : a time series or a number\r\nseries2 : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Lag: series in args[0], the lag length as ObservationValue in args[1], then two
            // ints, four slots, returning the shifted Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Lag((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Lag", // function name
                "Lag(series, length)", // function definition
                "Returns a series lagged the specified length", // description
                "Series operations", // group
                null, // alias
                "series : a time series or a number\r\nlength : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Windowed LinIntercept: context, series, window as ObservationValue, then two ints,
            // five slots. It fits a least-squares line in each window and returns the intercepts
            // as a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LinIntercept(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (ObservationValue)args[2], 
                    (int)args[3], 
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "LinIntercept", // function name
                "LinIntercept(series, window)", // function definition
                "Returns the intercept of a line fitted with the least square method within a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Registers the windowed LinIntercept delegate a second time under the name
            // "LinIntersect", with flags false, true, while its definition text still reads
            // LinIntercept.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LinIntercept(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (ObservationValue)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "LinIntersect", // function name
                "LinIntercept(series, window)", // function definition
                "Returns the intercept of a line fitted with the least square method within a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, true, functions);

            // LinIntercept(series): one series and two ints, three slots, returning a single
            // Number for the whole range.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LinIntercept(
                    (IObservationValueVector)args[0], 
                    (int)args[1], 
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "LinIntercept", // function name
                "LinIntercept(series)", // function definition
                "Returns the intercept of a line fitted with the least square method", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // The "LinIntersect" copy of LinIntercept(series): the same three-slot delegate,
            // registered with flags false, true.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LinIntercept((IObservationValueVector)args[0], 
                    (int)args[1], 
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "LinIntersect", // function name
                "LinIntercept(series)", // function definition
                "Returns the intercept of a line fitted with the least square method", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, true, functions);

            // StdDev(series, window) with a scalar Number window: variadic, so the layout is
            // context, series, window, int, int, five slots, returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StdDev(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (ObservationValue)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "StdDev", // function name
                "StdDev(series, window)", // function definition
                "Returns the standard deviation for the series relative its mean value within a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // StdDev(series, window) with a Vector window: context, two series, two ints, five
            // slots. It is the per-observation-window counterpart of the previous entry.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StdDev(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "StdDev", // function name
                "StdDev(series, window)", // function definition
                "Returns the standard deviation for the series relative its mean value within a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);
            
            // StdDev(series): not variadic, three slots, returning one Number for the whole
            // series.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.StdDev((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "StdDev", // function name
                "StdDev(series)", // function definition
                "Returns the standard deviation for the series relative its mean value", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Sn(series): three slots and one Number dispersion estimate, computed in
            // FormulaFunctions.Sn.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sn(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Sn", // function name
                "Sn(series)", // function definition
                "Returns Tukey's S dispersion", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // MedAbsDev(series): the same three-slot layout as Sn, returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.MedAbsDev(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "MedAbsDev", // function name
                "MedAbsDev(series)", // function definition
                "Returns the median absolute deviation", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Qn(series): three slots and a Number, completing this set of robust dispersion
            // measures.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Qn(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Qn", // function name
                "Qn(series)", // function definition
                "Returns Rousseeuw's Q dispersion", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Variance(series): three slots, not variadic, one Number result.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Variance((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Variance", // function name
                "Variance(series)", // function definition
                "Returns the variance of the series", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Trimean(series): three slots and one Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Trimean((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Trimean", // function name
                "Trimean(series)", // function definition
                "Returns Tukey's trimean of series", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Windowed Variance: context, series, window and two ints, five slots, returning a
            // Vector. The unwindowed Variance, by contrast, takes no context.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Variance(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Variance", // function name
                "Variance(series, window)", // function definition
                "Returns the variance for a series within a window of the specified length", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Windowed LinSlope: context, series, window, int, int, five slots, returning a Vector
            // of fitted slopes. No "LinSlope" alias entry is registered.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LinSlope(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (ObservationValue)args[2], 
                    (int)args[3], 
                    (int)args[4]),
                true, // vector
                true, // variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "LinSlope", // function name
                "LinSlope(series, window)", // function definition
                "Returns the slope of a line fitted with the least square method within a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // LinSlope(series): three slots and one Number slope over the whole range.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LinSlope((IObservationValueVector)args[0], 
                    (int)args[1], 
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "LinSlope", // function name
                "LinSlope(series)", // function definition
                "Returns the slope of a line fitted with the least square method", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Vector Ln: series and two ints, three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Ln(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Ln", // function name
                "Ln(value)", // function definition
                "Returns the natural logarithm", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Ln: one ObservationValue in args[0]. What non-positive inputs produce depends
            // on FormulaFunctions.Ln.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Ln((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Ln", // function name
                "Ln(value)", // function definition
                "Returns the natural logarithm", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Log (base 10 per the description): three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Log((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Log", // function name
                "Log(value)", // function definition
                "Returns the logarithm with base 10", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Log: one ObservationValue, returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Log((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Log", // function name
                "Log(value)", // function definition
                "Returns the logarithm with base 10", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Low(series, window) with a scalar window: four slots, no context, returning a Vector
            // of rolling minima. Unlike High, Low gets no short alternate name.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Low(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Low", // function name
                "Low(series, window)", // function definition
                "Returns the lowest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Low with a Vector window: context, series, window series and two ints, five slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Low(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Low", // function name
                "Low(series, window)", // function definition
                "Returns the lowest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Low(series): three slots and one Number minimum.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Low((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector },
                EvaluationTypes.Number,
                "Low", // function name
                "Low(series)", // function definition
                "Returns the lowest number", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // LowObs(series, window) with a scalar window: four slots, returning an
            // ObservationVector. Per the description, ties resolve to the last lowest value.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LowObs((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Number },
                EvaluationTypes.ObservationVector,
                "LowObs", // function name
                "LowObs(series, window)", // function definition
                "Returns the observation number of the last lowest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // LowObs(series): three slots, returning one ObservationNumber. It is registered
            // before the Vector-window overload, whereas the HighObs overloads come in the
            // opposite order.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LowObs((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector },
                EvaluationTypes.ObservationNumber,
                "LowObs", // function name
                "LowObs(series)", // function definition
                "Returns the observation number of the last lowest value", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns an observation number"), // parameter reference
                false, false, functions);

            // LowObs with a Vector window: context, series, window series and two ints, five
            // slots, returning an ObservationVector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.LowObs((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2], 
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>() { EvaluationTypes.Vector, EvaluationTypes.Vector },
                EvaluationTypes.ObservationVector,
                "LowObs", // function name
                "LowObs(series, window)", // function definition
                "Returns the observation number of the last lowest value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns observation numbers"), // parameter reference
                false, false, functions);

            // Drawdown(series): three slots and a Vector result. It is in the Financial group
            // along with Rsi.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Drawdown(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Drawdown", // function name
                "Drawdown(series)", // function definition
                "The drawdown since the last peak or first value", // description
                "Financial", // group
                null, // alias
                "series : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Vector Max of two series: args[0] and args[1] as IObservationValueVector, then two
            // ints, returning a Vector of element-wise larger values. This overload compares two
            // values; it does not reduce one series.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Max((IObservationValueVector)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2], 
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Max", // function name
                "Max(value1, value2)", // function definition
                "Returns the largest value of a pair of values", // description
                "Math", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Max: two ObservationValue values in args[0] and args[1], returning the larger
            // as a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Max((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Max", // function name
                "Max(value1, value2)", // function definition
                "Returns the largest value of a pair of values", // description
                "Math", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Mean(series, window) with a scalar window: four slots, no context, returning a
            // Vector moving average. For example, a window of 3 averages each value with the two
            // before it, as the callee defines a window.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Mean((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Mean", // function name
                "Mean(series, window)", // function definition
                "Returns the moving average of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Mean with a Vector window: variadic, so the context leads, then the series, the
            // window series and two ints, five slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Mean((IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Mean", // function name
                "Mean(series, window)", // function definition
                "Returns the moving average of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Mean(series): three slots, returning one Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Mean((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Mean", // function name
                "Mean(series)", // function definition
                "Returns the mean number", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Median(series, window) with a scalar window: variadic, context, series, window, int,
            // int, five slots. Unlike scalar-window Mean, this overload does take a context.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Median(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Median", // function name
                "Median(series, window)", // function definition
                "Returns the median value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Median with a Vector window: context, two series, two ints, five slots, returning a
            // Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Median(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (IObservationValueVector)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Median", // function name
                "Median(series, window)", // function definition
                "Returns the median value in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // ExpandingPercentile: series, p as ObservationValue, then two ints, four slots,
            // returning a Vector. The description requires p to be strictly between 0 and 100.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.ExpandingPercentile((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "ExpandingPercentile", // function name
                "ExpandingPercentile(series, percentile)", // function definition
                "Returns the value of the p:th percentile within a an expanding window (0 < p < 100)", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\npercentile : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);


            // Median(series): three slots and one Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Median((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Number,
                "Median", // function name
                "Median(series)", // function definition
                "Returns the median number", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // SeasonalAdjustmentAdditive: context, series, a Number of years, then two ints, five
            // slots. The context is passed to the callee along with the series and the number of
            // years.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.SeasonalAdjustmentAdditive(
                    (IFunctionEvaluationContext)args[0],
                    (IObservationValueVector)args[1],
                    (ObservationValue)args[2],
                    (int)args[3],
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "SeasonalAdjustmentAdditive", // function name
                "SeasonalAdjustmentAdditive(series, years)", // function definition
                "Returns a seasonally adjusted series calculated by using an additive method with weights in a window of the specified number of years", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\nyears : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Vector Min of two series: four slots, returning element-wise smaller values as a
            // Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Min(
                    (IObservationValueVector)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Min", // function name
                "Min(value1, value2)", // function definition
                "Returns the smallest value of a pair of values", // description
                "Math", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Min: two ObservationValue values, returning the smaller as a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Min((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Min", // function name
                "Min(value1, value2)", // function definition
                "Returns the smallest value of a pair of values", // description
                "Math", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Mod: dividend in args[0] and divisor in args[1], returning the remainder.
            // With integer inputs Mod(7, 3) gives 1; zero and fractional inputs are handled in the
            // callee.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Mod((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Mod", // function name
                "Mod(value1, value2)", // function definition
                "Calculates the reminder of an integer division", // description
                "Math", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Mod: two series and two ints, four slots, with the operand order of the
            // scalar form.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Mod(
                    (IObservationValueVector)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Mod", // function name
                "Mod(value1, value2)", // function definition
                "Calculates the reminder of an integer division", // description
                "Math", // group
                null, // alias
                "value1 : a time series or a number\r\nvalue2 : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Momentum: series, length, then two ints, four slots. Per the description the result
            // is the series minus its lagged copy, so Momentum(s, 1) gives each value less the one
            // before it.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Momentum(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Momentum", // function name
                "Momentum(series, length)", // function definition
                "Returns the difference between the series and a lagged series", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nlength : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Vector Null0: three slots, with nulls replaced by 0 per the description.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Null0((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Null0", // function name
                "Null0(value)", // function definition
                "Returns 0 if the value is null and otherwise the value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Null0: one ObservationValue in args[0], returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Null0((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Null0", // function name
                "Null0(value)", // function definition
                "Returns 0 if the value is null and otherwise the value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Null1: three slots, with nulls replaced by 1. This is useful before a
            // product, where 1 leaves the result unchanged.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Null1(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Null1", // function name
                "Null1(value)", // function definition
                "Returns the 1 if the value is null and otherwise the value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Null1: one ObservationValue, returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Null1((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Null1", // function name
                "Null1(value)", // function definition
                "Returns the 1 if the value is null and otherwise the value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Percentile(series, p): not variadic, four slots, returning one Number. The
            // description restricts p to the open range 0 to 100.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Percentile((IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Percentile", // function name
                "Percentile(series, p)", // function definition
                "Returns the number of the p:th percentile from series (0 < p < 100)", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\np : a number\r\nreturns a number"), // parameter reference
                false, false, functions);

                // Windowed Percentile: context, series, p in args[2], window in args[3], then two
                // ints, six slots. Swapping p and window in a formula would move each into the
                // other's slot, since the delegate reads by position.
                AddFunction(new BuiltInFormulaFunction(
                    (args) => FormulaFunctions.Percentile(
                        (IFunctionEvaluationContext)args[0],
                        (IObservationValueVector)args[1],
                        (ObservationValue)args[2],
                        (ObservationValue)args[3],
                        (int)args[4],
                        (int)args[5]),
                    true, // vector
                    true, // variadic (for dependency purposes)
                    new List<EvaluationTypes>()
                    {
                        EvaluationTypes.Vector,
                        EvaluationTypes.Number,
                        EvaluationTypes.Number
                    },
                    EvaluationTypes.Vector,
                    "Percentile", // function name
                    "Percentile(series, p, window)", // function definition
                    "Returns the value of the p:th percentile within a window of the specified length (0 < p < 100)", // description
                    "Statistical", // group
                    null, // alias
                    "series : a time series or a number\r\np : a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                    false, false, functions);

                // Windowed LowerTailMean: the same six-slot layout as windowed Percentile, with p
                // and window in args[2] and args[3], returning a Vector.
                AddFunction(new BuiltInFormulaFunction(
                    (args) => FormulaFunctions.LowerTailMean(
                        (IFunctionEvaluationContext)args[0], 
                        (IObservationValueVector)args[1], 
                        (ObservationValue)args[2], 
                        (ObservationValue)args[3], 
                        (int)args[4], 
                        (int)args[5]),
                    true, // vector
                    true, // variadic (for dependency purposes)
                    new List<EvaluationTypes>()
                    {
                        EvaluationTypes.Vector,
                        EvaluationTypes.Number,
                        EvaluationTypes.Number
                    },
                    EvaluationTypes.Vector,
                    "LowerTailMean", // function name
                    "LowerTailMean(series, p, window)", // function definition
                    "Returns the mean of the number of lowest values as specified by the percentage within a window of the specified length (0 < p < 100)", // description
                    "Statistical", // group
                    null, // alias
                    "series : a time series or a number\r\np : a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                    false, false, functions);

                // LowerTailMean(series, p): four slots, no context, returning one Number.
                AddFunction(new BuiltInFormulaFunction(
                    (args) => FormulaFunctions.LowerTailMean((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                    true, // vector
                    false, // not variadic
                    new List<EvaluationTypes>()
                    {
                        EvaluationTypes.Vector,
                        EvaluationTypes.Number
                    },
                    EvaluationTypes.Number,
                    "LowerTailMean", // function name
                    "LowerTailMean(series, p)", // function definition
                    "Returns the mean of the number of lowest values as specified by the percentage (0 < p < 100)", // description
                    "Statistical", // group
                    null, // alias
                    "series : a time series or a number\r\np : a number\r\nreturns a number"), // parameter reference
                    false, false, functions);

            // Windowed UpperTailMean: context, series, p, window, int, int, six slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.UpperTailMean(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (ObservationValue)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "UpperTailMean", // function name
                "UpperTailMean(series, p, window)", // function definition
                "Returns the mean of the number of upper values as specified by the percentage within a window of the specified length (0 < p < 100)", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\np : a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // UpperTailMean(series, p): four slots and a single Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.UpperTailMean(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1], 
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "UpperTailMean", // function name
                "UpperTailMean(series, p)", // function definition
                "Returns the mean of the number of upper values as specified by the percentage (0 < p < 100)", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\np : a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Windowed TrimMean: context, series, p, window, then two ints, six slots. Per the
            // description a share given by p is trimmed from both tails of each window before
            // averaging.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.TrimMean(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (ObservationValue)args[2],
                    (ObservationValue)args[3],
                    (int)args[4],
                    (int)args[5]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "TrimMean", // function name
                "TrimMean(series, p, window)", // function definition
                "Returns the mean of the interior values of a series of moving windows of size length, by excluding a number of values from the top and bottom tails as specified by the percentage (0 < p < 100)", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\np : a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // TrimMean(series, p): four slots and one Number over the whole series.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.TrimMean(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "TrimMean", // function name
                "TrimMean(series, p)", // function definition
                "Returns the mean of the interior values of a series by excluding a number of values from the top and bottom tails as specified by the percentage (0 < p < 100)", // description
                "Statistical", // group
                null, // alias
                "series : a time series or a number\r\np : a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Pi: no declared parameters, not vector and not variadic, so its delegate ignores
            // args completely.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Pi(),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                },
                EvaluationTypes.Number,
                "Pi", // function name
                "Pi()", // function definition
                "Returns the value of PI", // description
                "Math", // group
                null, // alias
                "returns a number"), // parameter reference
                false, false, functions);

            // E: like Pi, no parameters, and the delegate ignores args.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.E(),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                },
                EvaluationTypes.Number,
                "E", // function name
                "E()", // function definition
                "Returns the value of e", // description
                "Math", // group
                null, // alias
                "returns a number"), // parameter reference
                false, false, functions);

            // Vector Pow: base series in args[0], exponent series in args[1], then two ints, four
            // slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Pow((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Pow", // function name
                "Pow(value, power)", // function definition
                "Returns a value raised to a power", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\npower : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Pow: base in args[0] and exponent in args[1]; Pow(2, 3) passes 2 then 3.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Pow((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Pow", // function name
                "Pow(value, power)", // function definition
                "Returns a value raised to a power", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\npower : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Product(series): three slots and one Number, with the parameter list and the return
            // type written on one line.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Product((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector }, EvaluationTypes.Number,
                "Product", // function name
                "Product(series)", // function definition
                "Returns the product of all numbers of the series", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Product(series, window): series, window, int, int, four slots, returning a Vector of
            // windowed products.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Product(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Product", // function name
                "Product(series, window)", // function definition
                "Returns the product of all numbers in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);


            // Rsi: series, window, then two ints, four slots, returning a Vector in the Financial
            // group.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Rsi(
                    (IObservationValueVector)args[0],
                    (ObservationValue)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Rsi", // function name
                "Rsi(series, window)", // function definition
                "Returns the relative strength index of the series using a window of the specified length", // description
                "Financial", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Vector Sign: three slots, returning -1, 0 or 1 per element per the description.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sign(
                    (IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Sign", // function name
                "Sign(value)", // function definition
                "Returns -1 for negative values, 0 for 0 and 1 for positive values", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Sign: one ObservationValue, returning a Number.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sign((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Sign", // function name
                "Sign(value)", // function definition
                "Returns -1 for negative values, 0 for 0 and 1 for positive values", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Sqrt: series and two ints, three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sqrt((IObservationValueVector)args[0],
                    (int)args[1],
                    (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Sqrt", // function name
                "Sqrt(value)", // function definition
                "Returns the square root", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Sqrt: one ObservationValue in args[0].
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sqrt((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Sqrt", // function name
                "Sqrt(value)", // function definition
                "Returns the square root", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Sum(series): three slots and one Number total.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sum((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>() { EvaluationTypes.Vector }, EvaluationTypes.Number,
                "Sum", // function name
                "Sum(series)", // function definition
                "Returns the sum of all numbers in the series", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nreturns a number"), // parameter reference
                false, false, functions);

            // Sum(series, window) with a scalar window: four slots, no context, returning a
            // Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sum((IObservationValueVector)args[0], (ObservationValue)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Vector,
                "Sum", // function name
                "Sum(series, window)", // function definition
                "Returns the sum of all numbers in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Sum with a Vector window: context, series, window series and two ints, five slots,
            // returning a Vector.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sum(
                    (IFunctionEvaluationContext)args[0], 
                    (IObservationValueVector)args[1], 
                    (IObservationValueVector)args[2], 
                    (int)args[3], 
                    (int)args[4]),
                true, // vector
                true, // variadic (for dependency purposes)
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Sum", // function name
                "Sum(series, window)", // function definition
                "Returns the sum of all numbers in a window of the specified length", // description
                "Math", // group
                null, // alias
                "series : a time series or a number\r\nwindow : a time series or a number\r\nreturns a time series"), // parameter reference
                false, false, functions);

            // Scalar Sin: one ObservationValue in args[0]. From here on each trigonometric
            // function registers its scalar form before its vector form.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sin((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Sin", // function name
                "Sin(value)", // function definition
                "Returns the sine of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Sin: series and two ints, three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Sin((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Sin", // function name
                "Sin(value)", // function definition
                "Returns the sine of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Cos: one ObservationValue.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Cos((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Cos", // function name
                "Cos(value)", // function definition
                "Returns the cosine of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Cos: three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Cos((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Cos", // function name
                "Cos(value)", // function definition
                "Returns the cosine of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Asin: one ObservationValue. Inputs outside the function's domain are handled
            // in FormulaFunctions.Asin.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Asin((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Asin", // function name
                "Asin(value)", // function definition
                "Returns the angle whose sine is the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Asin: three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Asin((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Asin", // function name
                "Asin(value)", // function definition
                "Returns the angle whose sine is the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Acos: one ObservationValue.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Acos((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Acos", // function name
                "Acos(value)", // function definition
                "Returns the angle whose cosine is the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Acos: three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Acos((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Acos", // function name
                "Acos(value)", // function definition
                "Returns the angle whose cosine is the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Tan: one ObservationValue.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Tan((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Tan", // function name
                "Tan(value)", // function definition
                "Returns the tangent of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Tan: three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Tan((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Tan", // function name
                "Tan(value)", // function definition
                "Returns the tangent of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Atan: one ObservationValue, returning a Number angle.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Atan((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Atan", // function name
                "Atan(value)", // function definition
                "Returns the angle whose tangent is the specified value", // description
                "Math", // group
                null, // alias
                 "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Atan: three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Atan((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Atan", // function name
                "Atan(value)", // function definition
                "Returns the angle whose tangent is the specified value", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Atan2: x in args[0] and y in args[1], forwarded in that order. Reversing them
            // in a formula changes the angle returned.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Atan2((ObservationValue)args[0], (ObservationValue)args[1]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Atan2", // function name
                "Atan2(x, y)", // function definition
                "Returns the angle whose tangent is the quotient of two specified values", // description
                "Math", // group
                null, // alias
                "x : a time series or a number\r\ny : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Atan2: the x series then the y series, then two ints, four slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Atan2((IObservationValueVector)args[0], (IObservationValueVector)args[1], (int)args[2], (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Atan2", // function name
                "Atan2(x, y)", // function definition
                "Returns the angle whose tangent is the quotient of two specified values", // description
                "Math", // group
                null, // alias
                "x : a time series or a number\r\ny : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Cot: one ObservationValue.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Cot((ObservationValue)args[0]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Cot", // function name
                "Cot(value)", // function definition
                "Returns the cotangent of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Cot: three slots.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Cot((IObservationValueVector)args[0], (int)args[1], (int)args[2]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Cot", // function name
                "Cot(value)", // function definition
                "Returns the cotangent of the specified angle", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Scalar Round: value in args[0] and the number of decimals in args[1]. The
            // description allows 0 to 15 decimals, so Round(3.14159, 2) asks for two.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Round(
                    (ObservationValue)args[0],
                    (ObservationValue)args[1]),
                false, // scalar,
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Number,
                    EvaluationTypes.Number
                },
                EvaluationTypes.Number,
                "Round", // function name
                "Round(value, decimals)", // function definition
                "Returns the value rounded to the number of decimals (0..15)", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\ndecimals : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);

            // Vector Round: value series and decimals series, then two ints, four slots. It is the
            // last registration, so after this call the dictionary holds every entry added by this
            // method.
            AddFunction(new BuiltInFormulaFunction(
                (args) => FormulaFunctions.Round(
                    (IObservationValueVector)args[0],
                    (IObservationValueVector)args[1],
                    (int)args[2],
                    (int)args[3]),
                true, // vector
                false, // not variadic
                new List<EvaluationTypes>()
                {
                    EvaluationTypes.Vector,
                    EvaluationTypes.Vector
                },
                EvaluationTypes.Vector,
                "Round", // function name
                "Round(value, decimals)", // function definition
                "Returns the value rounded to the number of decimals (0..15)", // description
                "Math", // group
                null, // alias
                "value : a time series or a number\r\ndecimals : a time series or a number\r\nreturns a time series or a number"), // parameter reference
                false, false, functions);
        }
    }
}
