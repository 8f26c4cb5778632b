using System;
using System.Runtime.InteropServices;

namespace Belnetor.Excel
{
  /// <summary>
  /// Reached through COM under this ProgId; ClassInterfaceType.None means callers can use only
  /// IManagedAggregator.
  /// </summary>
  [ClassInterface(ClassInterfaceType.None), ProgId("ManagedHelpers.ManagedAggregator")]
  internal class ManagedAggregator : IManagedAggregator
  {
    /// <summary>
    /// Creates the named managed type and aggregates it inside the given COM outer object, which
    /// receives the inner pointer through SetInnerPointer.
    /// </summary>
    public void CreateAggregatedInstance(string assemblyName, string typeName, IComAggregator outerObject)
    {
      IntPtr outerObjectPointer = IntPtr.Zero;
      IntPtr managedAggregatedObject = IntPtr.Zero;
      try
      {
        // Now we're going to call CreateAggregatedObject(), which effectively 
        // QueryInterface()'s the outer object for the inner one--which agrees to be
        // aggregated--and then returns yet another pointer. N.B.: Since in this case we dont' 
        // provide a base class, the outer object immediately answers for IID_IUnknown, AND calls
        // back immediately to say back with its inner pointer, which causes it to re-enter 
        // ourselves here and call SetInnerPointer(), so keep the pointer around.

        // The following call to QI() actually causes the process to re-enter, and the Primary Interop Assembly (in most cases)
        // ends up calling back in with SetInnerPointer(). So we need to call overall QI() -before- we create the instance and perform the
        // CreateAggregateObject call. This is important to prevent us from re-entering, creating a second C# instance, and then having the one
        // we want overwritten.

        // It also needs to happen before we call CreateInstanceAndUnwrap
        outerObjectPointer = Marshal.GetIUnknownForObject(outerObject);

        object innerObject = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assemblyName, typeName);

        managedAggregatedObject = Marshal.CreateAggregatedObject(outerObjectPointer, innerObject);

        // The pointer is released in the finally block after this call, so the outer object must
        // add its own reference if it keeps it.
        outerObject.SetInnerPointer(managedAggregatedObject);
      }
      finally
      {
        // Both pointers come back with a reference already added and are released once each; the
        // zero checks cover a failure before either is assigned.
        if (outerObjectPointer != IntPtr.Zero) 
          Marshal.Release(outerObjectPointer);
        if (managedAggregatedObject != IntPtr.Zero)
          Marshal.Release(managedAggregatedObject);

        // The wrapper's reference to the outer object is dropped whether or not aggregation
        // succeeded.
        Marshal.ReleaseComObject(outerObject);
      }
    }
  }
}
