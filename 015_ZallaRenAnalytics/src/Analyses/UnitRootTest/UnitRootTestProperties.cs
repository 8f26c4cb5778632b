/*
 * Analysis-level unit root test settings; the class declares no members of its own.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public class UnitRootTestProperties : PropertyChangedBase
    {
    }
}
