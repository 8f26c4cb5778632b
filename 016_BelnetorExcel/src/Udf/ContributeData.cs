/*
 * Carries identifiers, their types and values as three parallel sequences.
 */
using System.Collections.Generic;

namespace Belnetor.Excel.Udf
{
  public sealed record ContributeData(  IEnumerable<string> Identifiers, IEnumerable<string> IdentifierTypes, IEnumerable<double> Values );
}
