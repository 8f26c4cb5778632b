/*
 * Creates a managed object as the inner part of a COM aggregate. A COM outer object passes an
 * assembly name and a type name. The type is created in the current application domain and
 * combined with the outer IUnknown, and the resulting inner pointer is handed back through
 * SetInnerPointer. Every temporary reference taken here is released before returning, so the outer
 * object must hold its own reference to the inner pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Belnetor.Office
{
    [GuidAttribute("142A261B-1550-4849-B109-715AA4629A14")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    interface IManagedAggregator
    {
        void CreateAggregatedInstance(string assemblyName, string typeName, IComAggregator outerObject);
    }

    [GuidAttribute("7B70C487-B741-4973-B915-B812A91BDF63")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    interface IComAggregator
    {
        void SetInnerPointer(IntPtr inner);
    }

    [ProgId("ManagedHelpers.ManagedAggregator")]
    [ClassInterface(ClassInterfaceType.None)]
    class ManagedAggregator : IManagedAggregator
    {
        public void CreateAggregatedInstance(string assemblyName, string typeName, IComAggregator outerObject)
        {
            IntPtr outerPointer = IntPtr.Zero;
            IntPtr innerPointer = IntPtr.Zero;
            // Both pointers start at zero, so the finally block releases only the references that
            // were actually obtained, even if a step throws.
            try
            {
                outerPointer = Marshal.GetIUnknownForObject(outerObject);
                object innerInstance = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(
                    assemblyName, typeName);
                innerPointer = Marshal.CreateAggregatedObject(outerPointer, innerInstance);
                outerObject.SetInnerPointer(innerPointer);
            }
            finally
            {
                if (outerPointer != IntPtr.Zero)
                {
                    Marshal.Release(outerPointer);
                }
                if (innerPointer != IntPtr.Zero)
                {
                    Marshal.Release(innerPointer);
                }
                // The outer object's wrapper is released whether the call succeeds or fails.
                Marshal.ReleaseComObject(outerObject);
            }
        }
    }
}
