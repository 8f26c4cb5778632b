using System.Globalization;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Providers.Macro.Document
{
    /// <summary>
    /// A point in time as macros see it, such as the weight start and end of a seasonal
    /// adjustment. A macro makes one from its text: PointInTime("2020-06").
    /// </summary>
    [MacroType("System", "PointInTime")]
    public sealed class MacroPointInTime
    {
        public MacroPointInTime()
        {
        }

        public MacroPointInTime(PointInTime pointInTime)
        {
            PointInTime = pointInTime;
        }

        public PointInTime PointInTime { get; private set; }

        [MacroConstructor]
        internal void Initialize([MacroType("System", "String")] string text)
        {
            PointInTime = new PointInTime(text, CultureInfo.InvariantCulture);
        }

        public override string ToString() => PointInTime?.ToString();
    }
}
