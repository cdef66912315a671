namespace EnvDTE
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Embedded COM interop type of the open solution; DTE2.Solution returns it.
    /// </summary>
    [TypeIdentifier()]
    [ComImport()]
    [Guid("26F6CC4B-7A48-4E4D-8AF5-9E960232E05F")]
    public interface Solution
    {
    }
}
