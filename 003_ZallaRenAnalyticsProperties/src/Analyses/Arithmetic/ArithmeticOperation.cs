/*
 * Declares arithmetic operation choices; None, being first and zero, is the default value.
 */
using ZallaRen.Common;
using System.Text.Json.Serialization;

namespace ZallaRen.AnalyticsProperties.Analyses.Arithmetic
{
    public enum ArithmeticOperation
    {
        None,

        Add,

        Subtract,

        Multiply,

        Divide
    }
}
