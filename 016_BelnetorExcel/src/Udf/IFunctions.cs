using System.Runtime.InteropServices;

namespace Belnetor.Excel.Udf
{
    /// <summary>
    /// The worksheet functions that Excel calls by name on the automation add-in (Functions), for
    /// example =GarderenGet("series", "first", "last"). Arguments that a formula leaves out come in
    /// as Type.Missing.
    /// </summary>
    [ComVisible(true)]
    [Guid("6C2F4E1B-8A3D-4C57-9E21-3B7D0A5F9C84")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFunctions
    {
        object GarderenGet(object identifier, [Optional] object startPoint, [Optional] object endPoint, [Optional] object includeDate);

        object GarderenDate(object identifier, [Optional] object startPoint, [Optional] object endPoint);

        object GarderenMeta(object identifier, string name);

        object QuanoVelContribute(object identifier, object identifierType, object value);
    }
}
