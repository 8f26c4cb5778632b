/*
 * Lists the EDX database format codes as int values. The GUID and TypeIdentifier attributes tie
 * the enum to its COM interop type.
 */
namespace EViewsEdx {
    #region DbFormat
    
    /// <summary>
    /// EDX database type
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("A4AAADDB-7CDD-461A-AC7C-A0BFBD6520E3")]
    [System.Runtime.InteropServices.TypeIdentifier("03ff96c6-3c5e-4b3f-9308-04e48da61d10", "EViewsEdx.DbFormat")]
    public enum DbFormat: int {
        
        SameAsSelf = 0,
        
        EViewsDatabase = 1,
        
        EViewsWorkfile = 18,
        
        ResetLink = -1,
    }
    
    #endregion
}
