/*
 * Flag masks of result kinds; the combined names are ORs of the single bits, for example Any is
 * Number | Vector, 0b101.
 */
using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.FormulaLanguage
{
    [Flags]
    public enum EvaluationTypes
    {
        None = 0,
        Number = 0b1,
        Vector = 0b100,
        Observation = 0b1000,
        Any = 0b101,
        ObservationNumber = 0b1001,
        ObservationVector = 0b1100,
        ObservationAny = 0b1101
    }
}
