/*
 * Walks the COM running object table one moniker at a time, keeps the entries whose display name
 * marks an IDE, binds each to its object and reads its open solution's path by late binding; the
 * first IDE whose path holds the given text is returned.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using EnvDTE80;

namespace GarleRen
{
    /// <summary>
    /// Finds a running IDE through the COM running object table, Windows only.
    /// </summary>
    public static class DebuggerTool
    {
        [DllImport("ole32.dll")]
        private static extern int GetRunningObjectTable(int reserved, out IRunningObjectTable prot);

        [DllImport("ole32.dll")]
        private static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);

        /// <summary>
        /// The first IDE whose open solution path contains _solutionName, or null.
        /// </summary>
        public static DTE2 GetVisualStudioIde(string _solutionName)
        {
            IRunningObjectTable rot;
            IEnumMoniker monikers;
            IBindCtx ctx;
            // If either call fails, it gives a nonzero HRESULT and nothing is searched.
            if (GetRunningObjectTable(0, out rot) != 0 || CreateBindCtx(0, out ctx) != 0)
                return null;
            rot.EnumRunning(out monikers);

            IMoniker[] moniker = new IMoniker[1];
            // Next returns 0 while it has fetched a moniker into the one-slot array.
            while (monikers.Next(1, moniker, IntPtr.Zero) == 0)
            {
                string name;
                moniker[0].GetDisplayName(ctx, null, out name);
                if (!name.StartsWith("!VisualStudio.DTE"))
                    continue;

                object ide;
                rot.GetObject(moniker[0], out ide);
                dynamic dte = ide;
                string solution = dte.Solution.FullName;
                // This is a case-sensitive substring test, so "Game" also matches
                // C:\src\GameTools.sln, and the first match in table order wins.
                if (solution != null && solution.Contains(_solutionName))
                    return (DTE2)ide;
            }
            return null;
        }
    }
}
