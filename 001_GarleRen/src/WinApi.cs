/*
 * Declares user32's GetWindow with last-error capture, so Marshal.GetLastWin32Error can explain a
 * zero handle.
 */
using System;
using System.Runtime.InteropServices;

namespace GarleRen
{
    /// <summary>
    /// user32 calls, Windows only.
    /// </summary>
    public static class WinApi
    {
        public enum GetWindow_Cmd : uint
        {
            /// <summary>
            /// Asks for the first child window.
            /// </summary>
            GW_CHILD = 5,
        }

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetWindow(IntPtr hWnd, GetWindow_Cmd uCmd);
    }
}
