namespace EnvDTE
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded COM interop type of the IDE's automation root, which DTE2 extends.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("04A72314-32E9-48E2-9B87-A63603454F3E")]
    public interface _DTE
    {
        EnvDTE.Solution Solution { get; }

        EnvDTE.Debugger Debugger { get; }
    }
}
