using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace TordeLin
{
    /// <summary>
    /// Sends key presses to Revit's main window through user32 (Windows only).
    /// </summary>
    public static class Press
    {
        private const uint WM_KEYDOWN = 0x0100;

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Each character is sent as the key of the same code, so "\r" is Enter.
        /// </summary>
        public static void Keys(string keys)
        {
            IntPtr revitWindow = Process.GetCurrentProcess().MainWindowHandle;
            foreach (char key in keys)
            {
                PostMessage(revitWindow, WM_KEYDOWN, (IntPtr)key, IntPtr.Zero);
            }
        }
    }
}
