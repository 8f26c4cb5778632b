/*
 * Bit flags choosing a side; Both sets Before and After (3).
 */
using System;
namespace ZallaRen.Common.Charts.StepCollections;

[Flags]
public enum AnnualIndexReplaceAlignment
{
  None = 0,
  Before = 1 << 0,
  After = 1 << 1,
  Both = Before | After,
}
