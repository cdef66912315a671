/*
 * Declares EnvDTE80 COM interfaces as embedded interop types. DTE2 extends _DTE and redeclares
 * Solution and Debugger with new, so calls made through DTE2 use its own DispIds. Process2 extends
 * Process with a process ID and Attach2.
 */
namespace EnvDTE80
{
    using EnvDTE;
    using System;
    using System.Runtime.InteropServices;
    using System.Reflection;
    
    
    [TypeIdentifier()]
    [DefaultMemberAttribute("Name")]
    [ComImport()]
    [Guid("2EE1E9FA-0AFE-4348-A89F-ED9CB45C99CF")]
    public interface DTE2 : _DTE
    {
        new EnvDTE.Solution Solution
        {
            [DispId(209)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        new EnvDTE.Debugger Debugger
        {
            [DispId(244)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
    
    [TypeIdentifier()]
    [DefaultMemberAttribute("Name")]
    [Guid("95AC1923-6EAA-427C-B43E-6274A8CA6C95")]
    [ComImport()]
    public interface Process2 : EnvDTE.Process
    {
        int ProcessID
        {
            [DispId(100)]
            get;
        }
        
        /// <summary>
        /// Engines is optional and marshaled as a VARIANT, so Attach2 can be called without an
        /// argument.
        /// </summary>
        [DispId(1001)]
        void Attach2([In()] [Optional()] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.Struct)] object Engines);
    }
}
