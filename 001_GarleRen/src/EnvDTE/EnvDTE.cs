/*
 * Declares EnvDTE COM types locally: a debugger-mode enum, a process with a name, an enumerable
 * collection of processes, and a debugger that lists processes, reports its mode and detaches.
 * Each type is marked with TypeIdentifier together with Guid or ComImport, so the runtime treats
 * it as an embedded interop type, equivalent to the type with the same identity. Calls go through
 * COM, and each member is bound by its DispId.
 */
namespace EnvDTE
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Reflection;
    
    
    [TypeIdentifier("80cc9f66-e7d8-4ddd-85b6-d9e6cd0e93e2", "EnvDTE.dbgDebugMode")]
    [Guid("E940C60A-C68F-11D2-8AD6-00C04F79E479")]
    public enum dbgDebugMode
    {
        dbgDesignMode = 1,
        
        dbgBreakMode = 2,
        
        dbgRunMode = 3,
    }
    
    [Guid("5C5A0070-F396-4E37-A82A-1B767E272DF9")]
    [TypeIdentifier()]
    [ComImport()]
    [DefaultMemberAttribute("Name")]
    public interface Process
    {
        string Name
        {
            // DispId 0 makes Name the default value of a Process; the returned BSTR is marshaled
            // to a .NET string.
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
    
    [TypeIdentifier()]
    [Guid("9F379969-5EAC-4A54-B2BC-6946CFFB56EF")]
    [DefaultMemberAttribute("Item")]
    [ComImport()]
    public interface Processes : IEnumerable
    {
        int Count
        {
            [DispId(3)]
            get;
        }
        
        /// <summary>
        /// DispId 0 makes Item the default member; the index is marshaled as a VARIANT.
        /// </summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        EnvDTE.Process Item([In()] [MarshalAs(UnmanagedType.Struct)] object index);

        /// <summary>
        /// DispId -4 is DISPID_NEWENUM; the custom marshaler wraps the returned IEnumVARIANT as an
        /// IEnumerator so that foreach works over Processes, and new hides
        /// IEnumerable.GetEnumerator.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
    
    [TypeIdentifier()]
    [Guid("338FB9A0-BAE5-11D2-8AD1-00C04F79E479")]
    [ComImport()]
    public interface Debugger
    {
        EnvDTE.Processes DebuggedProcesses
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(112)]
            get;
        }
        
        EnvDTE.Processes LocalProcesses
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(113)]
            get;
        }
        
        EnvDTE.dbgDebugMode CurrentMode
        {
            [DispId(102)]
            get;
        }
        
        [DispId(2)]
        void DetachAll();
    }
}
